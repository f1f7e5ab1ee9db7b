/*
 * Layouts; the first four share values with RevetmentHydraulicLayoutType's members.
 */
namespace Steentoets.Data
{
    public enum RevetmentLayoutType
    {
        Geen,
        Blocks,
        Columns,
        Breuksteen,
        ConcretePlates,
        NorwegianStone,
        PBA,
        SandAsphalt
    }
}
