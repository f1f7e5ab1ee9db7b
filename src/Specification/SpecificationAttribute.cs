using System;

namespace Steentoets.Specification
{
    /// <summary>
    /// Valid when the specification of the given type, made with the given arguments, is satisfied by the value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class SpecificationAttribute : ValidationAttribute
    {
        private readonly Type specificationType;
        private readonly object[] arguments;

        public SpecificationAttribute(Type specificationType, params object[] arguments)
        {
            this.specificationType = specificationType;
            this.arguments = arguments;
        }

        public override bool IsValid(object value)
        {
            // A new specification is built on each call from the stored constructor arguments.
            var specification = Activator.CreateInstance(specificationType, arguments);
            // Null is never valid. The IsSatisfiedBy overload is looked up by the runtime type of
            // the value, not by T.
            return value != null && (bool) specificationType.GetMethod("IsSatisfiedBy", new[] { value.GetType() }).Invoke(specification, new[] { value });
        }
    }
}
