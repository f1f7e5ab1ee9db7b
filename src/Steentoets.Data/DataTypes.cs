using Steentoets.Specification;

namespace Steentoets.Data
{
    public static class DataTypes
    {
        /// <summary>
        /// Checks whether the candidate satisfies an any-of specification built from the given values.
        /// </summary>
        public static bool OneOf(object candidate, params object[] values)
        {
            // A lone null argument arrives as a null array, not as one null value.
            return new AnyOfSpecification<object>(values).IsSatisfiedBy(candidate);
        }
    }
}
