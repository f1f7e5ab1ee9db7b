/*
 * Kinds of segment in a cross section; Unknown is the zero default.
 */
namespace Steentoets.Data
{
    public enum SegmentTypes
    {
        Unknown,
        Kruin,
        BuitenBerm,
        BinnenBerm,
        OnderBeloop,
        BovenBeloop,
        OnderBeloopBovenBeloop,
        OnderBeloopBinnen,
        BovenBeloopBinnen
    }
}
