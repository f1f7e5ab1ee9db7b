/*
 * Message severities: only Error, which is zero, and Warning.
 */
namespace Steentoets.Data
{
    public enum MessageTypes
    {
        Error,
        Warning
    }
}
