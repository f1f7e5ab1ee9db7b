using System;

namespace Steentoets.Infrastructure
{
    public static class DoubleExtensions
    {
        private const double Tolerance = 1e-10;

        /// <summary>
        /// Determines whether the value equals the other value within a small tolerance.
        /// </summary>
        public static bool AlmostEquals(this double value, double other)
        {
            return value.Equals(other) || Math.Abs(value - other) < Tolerance;
        }
    }
}
