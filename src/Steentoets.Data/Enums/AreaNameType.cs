/*
 * Named water areas; Tide gives Randmeren, IJsselmeer and Markermeer zero tide.
 */
namespace Steentoets.Data
{
    public enum AreaNameType
    {
        None,
        Anders,
        BenedenRivierenDg12,
        BenedenRivierenDg35,
        BovenRivieren,
        IJsselmeer,
        Markermeer,
        Noordzee,
        Oosterschelde,
        Randmeren,
        Waddenzee,
        Westerschelde
    }
}
