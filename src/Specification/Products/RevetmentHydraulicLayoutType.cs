/*
 * Layout kinds; Geen is the zero default value.
 */
namespace Steentoets.Specification.Products
{
    public enum RevetmentHydraulicLayoutType
    {
        Geen,
        Blocks,
        Columns,
        BreukSteen
    }
}
