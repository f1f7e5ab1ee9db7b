/*
 * Composite specification on GroutedType that accepts every value except Open.
 */
using Steentoets;
using Steentoets.Infrastructure;
using System.Xml.Serialization;
using Steentoets.Specification;

namespace Steentoets.Data
{
    public class Ingegoten : CompositeSpecification<GroutedType>
    {
        #region ISpecification<GroutedType> Members

        
        public override bool IsSatisfiedBy(GroutedType candidate)
        {
            // Only GroutedType.Open fails; every other value passes.
            return candidate != GroutedType.Open;
        }

        #endregion
    }
}
