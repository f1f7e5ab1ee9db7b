/*
 * Layer kinds of a build-up; values follow the declared order, with CoverLayer as zero.
 */
namespace Steentoets.Data
{
    public enum LayerTypes
    {
        CoverLayer,
        UpperFilterLayer,
        SecondFilterLayer,
        FirstGeotextielLayer,
        SecondGeotextielLayer,
        BrickLayer,
        SandAsphaltLayer,
        ClayLayer,
        SandLayer
    }
}
