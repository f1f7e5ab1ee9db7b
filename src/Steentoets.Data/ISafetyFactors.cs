namespace Steentoets.Data
{
    /// <summary>
    /// Gives the safety factors and the analysis type in which they apply.
    /// </summary>
    public interface ISafetyFactors
    {
        SafetyFactors SafetyFactors { get; }

        AnalysisType AnalysisType { get; }
    }
}
