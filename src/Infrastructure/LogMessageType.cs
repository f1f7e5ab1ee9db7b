/*
 * Severity of a LogMessage; Error is the zero default value.
 */
namespace Steentoets.Infrastructure
{
    public enum LogMessageType
    {
        Error,
        Warning,
        Info
    }
}
