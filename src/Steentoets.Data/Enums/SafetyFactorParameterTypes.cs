/*
 * Parameters that a safety factor can apply to, grouped by name prefix: CoverLayer, Filter and
 * Slip. The values follow the declared order, so inserting a member renumbers every member after
 * it.
 */
namespace Steentoets.Data
{
    public enum SafetyFactorParameterTypes
    {
        CoverLayerThickness,
        CoverLayerStoneDensity,
        CoverLayerJointWidth,
        CoverLayerVgdMeasurement,
        CoverLayerSlope,
        CoverLayerGrainSizeFilter,
        CoverLayerFilterThickness,
        CoverLayerPorosityFilter,
        CoverLayerTeenBestorting,
        CoverLayerBreukSteenOverlaging,
        CoverLayerPBAtoplayer,
        FilterTopLayerThickness,
        FilterThickness,
        SlipTopLayerThickness,
        SlipStoneDensity,
        SlipTopFilterThickness,
        SlipSecondFilterThickness,
        SlipClayThickness,
        SlipGrainSizeSand
    }
}
