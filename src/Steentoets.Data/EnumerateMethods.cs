/*
 * Turns an area name type into the display name shown for it, returning a fixed string for each
 * listed case and throwing for any other value.
 */
using System;

namespace Steentoets.Data
{
    /// <summary>
    /// Utility for the enumerations.
    /// </summary>
    public class EnumerateMethods
    {
        /// <summary>
        /// Gets the name for area type.
        /// </summary>
        /// <param name="areaType">
        /// Type of the area.
        /// </param>
        /// <returns>
        /// The name for area type .
        /// </returns>
        public static string GetNameForAreaType(AreaNameType areaType)
        {
            // Any value without a case, including an integer cast to the enum that matches no
            // listed member, reaches the default branch and throws rather than returning null or
            // an empty string.
            switch (areaType)
            {
                case AreaNameType.Anders:
                    return "Anders";
                // Both lower-river values map to names that differ only in their trailing range,
                // so callers matching on these strings must keep that suffix.
                case AreaNameType.BenedenRivierenDg12:
                    return "Benedenrivieren dg 1-2";
                case AreaNameType.BenedenRivierenDg35:
                    return "Benedenrivieren dg 3-5";
                case AreaNameType.BovenRivieren:
                    return "Bovenrivieren";
                case AreaNameType.IJsselmeer:
                    return "IJsselmeer";
                case AreaNameType.Markermeer:
                    return "Markermeer";
                case AreaNameType.Noordzee:
                    return "Noordzee";
                case AreaNameType.Oosterschelde:
                    return "Oosterschelde";
                case AreaNameType.Randmeren:
                    return "Randmeren";
                case AreaNameType.Waddenzee:
                    return "Waddenzee";
                case AreaNameType.Westerschelde:
                    return "Westerschelde";
                default:
                    // The value is appended through the enum's ToString, so an undefined value 42
                    // gives "invalid area name type: 42".
                    throw new ArgumentException("invalid area name type: " + areaType);
            }
        }
    }
}
