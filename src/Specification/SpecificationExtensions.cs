/*
 * Checks a double array for an exact zero; an empty array gives false.
 */
using System.Linq;

namespace Steentoets.Specification
{
    public static class SpecificationExtensions
    {
        public static bool IsOneOrMoreZero(this double[] values)
        {
            return values.Any(v => v == 0.0);
        }
    }
}
