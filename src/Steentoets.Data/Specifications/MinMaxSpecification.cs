using Steentoets.Specification;

namespace Steentoets.Data.Specifications
{
    /// <summary>
    /// Satisfied by a value from the minimum up to and including the maximum.
    /// </summary>
    public abstract class MinMaxSpecification : SpecificationBase<double>
    {
        private readonly double min;
        private readonly double max;

        protected MinMaxSpecification(double min, double max)
        {
            this.min = min;
            this.max = max;
        }

        public override bool IsSatisfiedBy(double candidate)
        {
            // Both bounds are inclusive. NaN never passes, and a minimum above the maximum passes
            // nothing.
            return candidate >= min && candidate <= max;
        }
    }
}
