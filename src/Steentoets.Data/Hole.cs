/*
 * A kind of hole in the cover layer's blocks: how many there are, the size of each, and
 * permeability values. The count and the size are set only through SetGatAantal and SetGatGrootte,
 * which map a missing or invalid-marked input back to the default 0. CalculateGatOppervlakte
 * multiplies the two, and Validation checks their attributes through the Validator. The log
 * members are NonSerialized and are null after deserialization.
 */
using System;
using System.Collections.Generic;
using Steentoets.Infrastructure;
using Steentoets.Specification;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
    /// <summary>
    /// A kind of hole in the blocks of the cover layer: its size (m2), the number of holes, and
    /// the permeability (k-top) through them.
    /// </summary>
    [Serializable]
    public class Hole : ILogAppender, ILogSubject
    {
        private const int DefaultGatAantal = 0;
        private const double DefaultGatGrootte = 0.0;

        /// <summary>
        /// The 0.0 bound is compared against an int count.
        /// </summary>
        [GreaterThanOrEqualTo(0.0)]
        public int GatAantal { get; private set; } = DefaultGatAantal;

        [GreaterThanOrEqualTo(0.0)]
        public double GatGrootte { get; private set; } = DefaultGatGrootte;

        public double Aro { get; set; }

        /// <summary>
        /// Starts at double.MinValue until it is set.
        /// </summary>
        public double KTopGat { get; set; } = double.MinValue;

        public double KTopGatTo { get; set; } = double.MinValue;

        [field: NonSerialized]
        public Action<LogMessage> LogAppender { get; set; }

        [field: NonSerialized]
        public object LogSubject { get; set; }

        public void SetGatAantal(int? value)
        {
            // SetGatAantal(null) or the CInvalidInt marker gives 0, and SetGatAantal(3) gives 3.
            GatAantal = value.HasValue && value.Value != InvalidValues.CInvalidInt ? value.Value : DefaultGatAantal;
        }

        public void SetGatGrootte(double? value)
        {
            // Null, or a value that IsInvalidDoubleValue flags, resets the size to 0.0.
            GatGrootte = value.HasValue && !value.Value.IsInvalidDoubleValue() ? value.Value : DefaultGatGrootte;
        }

        public double CalculateGatOppervlakte()
        {
            // Total area, for example 3 holes of 0.002 give 0.006; it is 0 until both the count
            // and the size are set.
            return GatGrootte * GatAantal;
        }

        public IEnumerable<ValidationResult> Validation()
        {
            return Validator.Validate(this);
        }
    }
}
