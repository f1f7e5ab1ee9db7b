/*
 * Clay quality classes; None (zero) and UnKnown are distinct values.
 */
namespace Steentoets.Data
{
    public enum ClayQualityType
    {
        None,
        UnKnown,
        C1,
        C2,
        C3,
        GOOD,
        MODERATE,
        LITTLE_EROSION_RESISTANT,
        S
    }
}
