/*
 * Two measuring methods; Reference is the zero default.
 */
namespace Steentoets.Data
{
    public enum MeasuringMethodBreuksteenType
    {
        Reference,
        HighestPoint
    }
}
