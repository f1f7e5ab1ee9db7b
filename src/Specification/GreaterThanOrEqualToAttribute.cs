/*
 * Validation attribute that is valid when the value, converted to double, is at least the minimum.
 */
using System;

namespace Steentoets.Specification
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class GreaterThanOrEqualToAttribute : ValidationAttribute
    {
        private readonly double minimum;

        public GreaterThanOrEqualToAttribute(double value)
        {
            minimum = value;
        }

        public override bool IsValid(object value)
        {
            return Convert.ToDouble(value) >= minimum;
        }
    }
}
