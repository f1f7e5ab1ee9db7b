/*
 * Collects message IDs in one static list shared by every caller and turns the exact sequence
 * collected into a single warning key. Callers add IDs with AddMessageID, read the result with
 * GenerateWarning, and reset with ClearGeoMessages before the next round. Matching compares the
 * ordinal text of the IDs joined in insertion order, so the same IDs added in another order, or
 * added twice, match nothing and give an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steentoets.Data
{
    public static class GeoMessage
    {
        /// <summary>
        /// Null until the first AddMessageID call, and set back to null by ClearGeoMessages, so a
        /// non-null list always holds at least one entry.
        /// </summary>
        private static List<string> messages;

        public static void ClearGeoMessages()
        {
            if (messages != null)
                messages.Clear();

            // Resetting to null rather than leaving an empty list lets JoinMessages return an
            // empty string, because a seedless Aggregate throws on an empty sequence.
            messages = null;
        }

        public static void AddMessageID(string message)
        {
            if (messages == null)
                messages = new List<string>();

            messages.Add(message);
        }

        public static string GenerateWarning()
        {
            string strMessages = JoinMessages();

            // Example: adding "debiet_geo_1" and then "verval_geo_2" joins to "debiet_geo_1
            // verval_geo_2", which matches this group. The same IDs added in reverse order do not
            // match.
            if (strMessages.Equals("debiet_geo_1 verval_geo_1 debiet_geo_2 verval_geo_2", StringComparison.Ordinal)|| 
                strMessages.Equals("verval_geo_1 debiet_geo_2 verval_geo_2", StringComparison.Ordinal)||
                strMessages.Equals("debiet_geo_1 debiet_geo_2 verval_geo_2", StringComparison.Ordinal)||
                strMessages.Equals("debiet_geo_1 verval_geo_1 verval_geo_2", StringComparison.Ordinal)||
                strMessages.Equals("debiet_geo_1 verval_geo_1 debiet_geo_2", StringComparison.Ordinal)||
                strMessages.Equals("debiet_geo_1 verval_geo_2", StringComparison.Ordinal)||
                strMessages.Equals("verval_geo_1 debiet_geo_2", StringComparison.Ordinal)
                )
                return "WarningGeotextile1en2DenVID";

            if (strMessages.Equals("debiet_geo_1 debiet_geo_2", StringComparison.Ordinal))
                return "WarningGeotextile1en2DID";

            if (strMessages.Equals("verval_geo_1 verval_geo_2", StringComparison.Ordinal))
                return "WarningGeotextile1en2VID";

            if (strMessages.Equals("debiet_geo_1 verval_geo_1", StringComparison.Ordinal))
                return "WarningGeotextile1DenVID";

            if (strMessages.Equals("debiet_geo_1", StringComparison.Ordinal))
                return "WarningGeotextile1DID";

            if (strMessages.Equals("verval_geo_1", StringComparison.Ordinal))
                return "WarningGeotextile1VID";

            if (strMessages.Equals("debiet_geo_2 verval_geo_2", StringComparison.Ordinal))
                return "WarningGeotextile2DenVID";

            if (strMessages.Equals("debiet_geo_2", StringComparison.Ordinal))
                return "WarningGeotextile2DID";

            if (strMessages.Equals("verval_geo_2", StringComparison.Ordinal))
                return "WarningGeotextile2VID";

            // Reached when nothing was added or the joined sequence matches no listed combination.
            return "";
        }

        private static string JoinMessages()
        {
            string delimiter = " ";
            // Aggregate needs no seed here because the list is only non-null after at least one
            // add.
            if (messages != null)
                return messages.Aggregate((i, j) => i + delimiter + j);
            else
                return "";
        }
    }
}
