/*
 * Inner or outer slope, with Unkown as zero.
 */
namespace Steentoets.Data
{
    public enum SlopeType
    {
        Unkown,
        InnerSlope,
        OuterSlope
    }
}
