/*
 * Inclusive min-to-max range check on a double, with no behaviour of its own.
 */
namespace Steentoets.Data.Specifications
{
    public class TanaBodemMinMaxSpecification : MinMaxSpecification
    {
        public TanaBodemMinMaxSpecification(double min, double max) : base(min, max)
        {
        }
    }
}
