/*
 * Rejects a value that is exactly zero.
 */
using System;

namespace Steentoets.Specification
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class NotZeroAttribute : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            // Null converts to 0.0, so it fails, and so does -0.0.
            return Convert.ToDouble(value) != 0.0;
        }
    }
}
