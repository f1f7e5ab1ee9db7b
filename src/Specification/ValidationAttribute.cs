using System;

namespace Steentoets.Specification
{
    /// <summary>
    /// Base of the attributes that state a rule for the value of a property or field;
    /// the Validator checks them, all or those of one group.
    /// </summary>
    public abstract class ValidationAttribute : Attribute
    {
        public string GroupName { get; set; }

        public abstract bool IsValid(object value);
    }
}
