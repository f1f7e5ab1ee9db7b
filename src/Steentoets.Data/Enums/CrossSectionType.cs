/*
 * Cross section kinds: Dike or Breakwater, with Unknown as zero.
 */
namespace Steentoets.Data
{
    public enum CrossSectionType
    {
        Unknown,
        Dike,
        Breakwater
    }
}
