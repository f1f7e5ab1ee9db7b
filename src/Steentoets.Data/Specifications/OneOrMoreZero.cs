/*
 * Wraps the IsOneOrMoreZero extension on a double array as a specification.
 */
using Steentoets.Specification;

namespace Steentoets.Data.Specifications
{
    public class OneOrMoreZero : SpecificationBase<double[]>
    {
        public override bool IsSatisfiedBy(double[] candidate)
        {
            return candidate.IsOneOrMoreZero();
        }
    }
}
