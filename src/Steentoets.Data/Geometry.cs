/*
 * Holds one straight line of a cross section by its two end points and derives its height range,
 * slope and width from them. The coordinates cannot change after construction. Empty gives a fresh
 * placeholder with IsEmpty set and all coordinates zero. IsConsecutive lets callers check that
 * lines form a chain. The log appender and subject are NonSerialized, so after deserialization
 * they are null and the LogAppenderExtensions then log nothing.
 */
using System;
using System.Collections.Generic;
using Steentoets.Infrastructure;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
    /// <summary>
    /// The line of a segment in the cross section, from (Yl, Zl) on the seaward side to (Yr, Zr).
    /// </summary>
    [Serializable]
    public class Geometry : ILogAppender, ILogSubject
    {
        /// <summary>
        /// Largest gap, in both Y and Z, that still counts as joined.
        /// </summary>
        private const double ConnectTolerance = 0.05;

        public Geometry(double yl, double zl, double yr, double zr)
        {
            Yl = yl;
            Zl = zl;
            Yr = yr;
            Zr = zr;
        }

        /// <summary>
        /// Used only by Empty; every coordinate stays 0.
        /// </summary>
        private Geometry()
        {
            IsEmpty = true;
        }

        public static Geometry Empty
        {
            // A new instance on each call, so compare with IsEmpty and not by reference.
            get { return new Geometry(); }
        }

        public bool IsEmpty { get; }

        public double Yl { get; }

        public double Zl { get; }

        public double Yr { get; }

        public double Zr { get; }

        public double LowerBoundary
        {
            get { return Math.Min(Zl, Zr); }
        }

        public double UpperBoundary
        {
            get { return Math.Max(Zl, Zr); }
        }

        /// <summary>
        /// Rise over run, for example (0, 1) to (4, 3) gives 2 / 4 = 0.5. When Yr equals Yl, the
        /// double division gives an infinity, or NaN if Zr also equals Zl, and does not throw.
        /// </summary>
        public double TangentSlopeAngle
        {
            get { return (Zr - Zl) / (Yr - Yl); }
        }

        public double WidthRelevantBlock
        {
            get { return Math.Abs(Yr - Yl); }
        }

        [field: NonSerialized]
        public Action<LogMessage> LogAppender { get; set; }

        [field: NonSerialized]
        public object LogSubject { get; set; }

        /// <summary>
        /// Determines whether this line starts where the previous one ends.
        /// </summary>
        public bool IsConsecutive(Geometry previous)
        {
            // The bound is inclusive: a previous end (10, 2.00) and a start (10.03, 2.04) count as
            // joined. A null previous throws NullReferenceException.
            return Math.Abs(Yl - previous.Yr) <= ConnectTolerance && Math.Abs(Zl - previous.Zr) <= ConnectTolerance;
        }

        public IEnumerable<ValidationResult> Validation()
        {
            return Validator.Validate(this);
        }
    }
}
