/*
 * Applies a specification to a candidate; the Throw form turns a satisfied rule into an exception.
 */
using System;

namespace Steentoets.Specification.Validation
{
    public static class ValidationExtensions
    {
        public static bool IfSatisfied<T>(this T candidate, SpecificationBase<T> specification)
        {
            return specification.IsSatisfiedBy(candidate);
        }

        /// <summary>
        /// Throws when the rule is satisfied, so pass the specification that describes bad input;
        /// the message names its type.
        /// </summary>
        public static void ThrowIfSatisfied<T>(this T candidate, SpecificationBase<T> specification)
        {
            if (IfSatisfied(candidate, specification))
            {
                throw new ArgumentException(string.Format("De invoer voldoet aan {0}.", specification.GetType().Name));
            }
        }
    }
}
