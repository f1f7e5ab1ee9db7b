/*
 * Score values; NotSet is zero, and inserting a member shifts the numbers of all later ones.
 */
namespace Steentoets.Data
{
    public enum ScoreType
    {
        NotSet,
        Good,
        Insufficient,
        NotGood,
        Advanced,
        Doubtful,
        CheckZ2P,
        Calculate,
        Sufficient,
        Nvt,
        Invalid,
        GrasToets,
        Unknown,
        NietStabiel,
        UnknownDesign,
        Stabiel
    }
}
