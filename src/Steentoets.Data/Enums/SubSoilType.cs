/*
 * Subsoil materials; Unkown is an alias of Unknown, both zero.
 */
namespace Steentoets.Data
{
    public enum SubSoilType
    {
        Unknown,
        Unkown = Unknown,
        Clay,
        Geotextiel,
        Gravel,
        MineStone,
        BrickRubble,
        Slag,
        BrokenGravel,
        BrickLayer,
        SandAsphalt,
        Sand
    }
}
