/*
 * Experience ratings; None is zero and Unknown is distinct.
 */
namespace Steentoets.Data
{
    public enum ExperienceTransitionStructureTypes
    {
        None,
        Unknown,
        Good,
        Doubtful,
        Insufficient
    }
}
