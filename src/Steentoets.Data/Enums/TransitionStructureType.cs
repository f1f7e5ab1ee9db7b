/*
 * Transition structure kinds, with None as the zero default.
 */
namespace Steentoets.Data
{
    public enum TransitionStructureType
    {
        None,
        a0,
        a1,
        a2,
        b0,
        b1,
        b2,
        c0,
        c1
    }
}
