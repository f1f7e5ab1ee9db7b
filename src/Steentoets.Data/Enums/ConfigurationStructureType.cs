/*
 * Build-up kinds; OTHERSAND is an alias with PURE_SAND's value.
 */
namespace Steentoets.Data
{
    public enum ConfigurationStructureType
    {
        Unknown,
        CLAY_BETWEEN_SAND_CORE_AND_REVETMENT,
        PURE_CLAY,
        SAND_BETWEEN_CLAY_CORE_AND_REVETMENT,
        PURE_SAND,
        OTHERSAND = PURE_SAND
    }
}
