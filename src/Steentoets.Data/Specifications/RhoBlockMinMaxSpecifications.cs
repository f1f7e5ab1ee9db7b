/*
 * Range check on a double with both bounds inclusive, inherited unchanged.
 */
namespace Steentoets.Data.Specifications
{
    public class RhoBlockMinMaxSpecifications : MinMaxSpecification
    {
        public RhoBlockMinMaxSpecifications(double min, double max) : base(min, max)
        {
        }
    }
}
