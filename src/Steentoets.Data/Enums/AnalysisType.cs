/*
 * Two kinds of analysis; SafetyAssessment is the zero default.
 */
namespace Steentoets.Data
{
    public enum AnalysisType
    {
        SafetyAssessment,
        Design
    }
}
