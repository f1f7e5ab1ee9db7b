using System.Linq;
using Steentoets.Specification;

namespace Steentoets.Data.Specifications
{
    /// <summary>
    /// Satisfied when one or more values are invalid: 1e30 (and its unit conversions), NaN,
    /// or the double.MinValue/MaxValue that mark a value that is not set.
    /// </summary>
    public class OneOrMoreInvalid : SpecificationBase<double[]>
    {
        public override bool IsSatisfiedBy(double[] candidate)
        {
            // An empty array contains no invalid value, so it is not satisfied. A null array
            // throws.
            return candidate.Any(IsSatisfiedBy);
        }

        public bool IsSatisfiedBy(double candidate)
        {
            return candidate.IsInvalidDoubleValue() || candidate == InvalidValues.MinDoubleInvalid || candidate == InvalidValues.MaxDoubleInvalid;
        }
    }
}
