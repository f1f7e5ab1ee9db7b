namespace Steentoets.Data.Specifications
{
    /// <summary>
    /// Satisfied by an angle between the minimum and maximum, or by the value that marks an angle that is not given.
    /// </summary>
    public class BetaMinMaxSpecifications : MinMaxSpecification
    {
        private readonly double invalidValue;

        public BetaMinMaxSpecifications(double min, double max, double invalidValue) : base(min, max)
        {
            this.invalidValue = invalidValue;
        }

        /// <summary>
        /// The invalid marker passes even outside the range. Exact equality is used, so only that
        /// exact value qualifies.
        /// </summary>
        public override bool IsSatisfiedBy(double candidate)
        {
            return candidate == invalidValue || base.IsSatisfiedBy(candidate);
        }
    }
}
