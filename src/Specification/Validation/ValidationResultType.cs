/*
 * Result severities; Information is an alias sharing Info's value.
 */
namespace Steentoets.Specification.Validation
{
    public enum ValidationResultType
    {
        Success,
        Info,
        Information = Info,
        Warning,
        Error
    }
}
