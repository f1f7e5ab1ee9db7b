/*
 * Grouting kinds; Open is an alias of NotGrouted, value zero.
 */
namespace Steentoets.Data
{
    public enum GroutedType
    {
        NotGrouted,
        GroutedAsphalt,
        GroutedConcrete,
        Open = NotGrouted
    }
}
