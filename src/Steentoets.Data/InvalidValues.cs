namespace Steentoets.Data
{
    public static class InvalidValues
    {
        /// <summary>
        /// The maximum value considered invalid for a double.
        /// </summary>
        public const double MaxDoubleInvalid = double.MaxValue;

        /// <summary>
        /// The minimum value considered invalid for a double.
        /// </summary>
        public const double MinDoubleInvalid = double.MinValue;

        /// <summary>
        /// The maximum value considered invalid for an integer.
        /// </summary>
        public const int MaxInt = int.MaxValue;

        /// <summary>
        /// The minimum value considered invalid for an integer.
        /// </summary>
        public const int MinInt = int.MinValue;

        /// <summary>
        /// Marker for a missing double value. The import checks compare against it exactly.
        /// </summary>
        public const double CInvalid = 1E+30;
        public const int CInvalidInt = -9999;
        public const double NaN = double.NaN;
        public const double FgtInvalid = 99;

        /// <summary>
        /// Determines whether the specified value is invalid.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// <c>true</c> if the specified value is invalid; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInvalidDoubleValue(this double value)
        {
            // double.Equals treats NaN as equal to NaN, unlike ==, so NaN is caught. The other
            // markers are exact values, not ranges: 5E+29 counts as valid.
            return value.Equals(CInvalid) || value.Equals(double.NaN) || value.Equals(1.0E+27) || value.Equals(1.0E+26);
        }

        /// <summary>
        /// Determines whether the specified value is less or equal than 0.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// <c>true</c> if the specified value is less or equal than 0; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsLessEqualThanZero(double value)
        {
            // Anything up to 1E-10 counts as zero. NaN also returns true, because every comparison
            // with it is false.
            return !(value > 0.0000000001);
        }

        /// <summary>
        /// Determines whether [is invalid or less or equal zero] [the specified value].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// <c>true</c> if [is invalid or less or equal zero] [the specified value]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInvalidOrLessEqualZero(double value)
        {
            // Negated, this is the "value was supplied" test used by the import validation.
            return (IsInvalidDoubleValue(value) || IsLessEqualThanZero(value));
        }
    }
}
