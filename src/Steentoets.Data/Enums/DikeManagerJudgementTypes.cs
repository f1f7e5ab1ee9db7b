/*
 * Dike manager judgements, with None as the zero default.
 */
namespace Steentoets.Data
{
    public enum DikeManagerJudgementTypes
    {
        None,
        Good,
        Doubtful,
        Insufficient
    }
}
