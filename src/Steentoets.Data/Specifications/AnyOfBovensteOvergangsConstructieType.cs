/*
 * Any-of specification over TransitionStructureType, satisfied by a candidate equal to one of the
 * constructor's types.
 */
using Steentoets.Specification;

namespace Steentoets.Data.Specifications
{
    public class AnyOfBovensteOvergangsConstructieType : AnyOfSpecification<TransitionStructureType>
    {
        public AnyOfBovensteOvergangsConstructieType(params TransitionStructureType[] types) : base(types)
        {
        }
    }
}
