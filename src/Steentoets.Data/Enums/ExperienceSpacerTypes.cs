/*
 * Experience ratings; None is zero and Unknown is distinct.
 */
namespace Steentoets.Data
{
    public enum ExperienceSpacerTypes
    {
        None,
        Unknown,
        Good,
        Doubtful,
        Insufficient
    }
}
