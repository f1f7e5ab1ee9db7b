using System.Collections.Generic;
using System.Linq;

namespace Steentoets.Specification
{
    /// <summary>
    /// Satisfied by a candidate that equals one of the given values.
    /// </summary>
    public class AnyOfSpecification<T> : SpecificationBase<T>
    {
        private readonly T[] values;

        public AnyOfSpecification(params T[] values)
        {
            this.values = values;
        }

        public override bool IsSatisfiedBy(T candidate)
        {
            return values.Contains(candidate);
        }

        /// <summary>
        /// Satisfied when one or more of the candidates equals one of the values.
        /// </summary>
        public bool IsSatisfiedByList(IEnumerable<T> candidates)
        {
            return candidates.Any(IsSatisfiedBy);
        }
    }
}
