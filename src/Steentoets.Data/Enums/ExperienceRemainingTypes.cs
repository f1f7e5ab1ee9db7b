/*
 * Experience ratings; None is zero and Unknown is distinct.
 */
namespace Steentoets.Data
{
    public enum ExperienceRemainingTypes
    {
        None,
        Unknown,
        Good,
        Insufficient
    }
}
