/*
 * Rejects a value that OneOrMoreInvalid flags; AllowMultiple permits one attribute per validation
 * group.
 */
using System;
using Steentoets.Data.Specifications;

namespace Steentoets.Specification
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class NotInvalidAttribute : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            return !new OneOrMoreInvalid().IsSatisfiedBy(Convert.ToDouble(value));
        }
    }
}
