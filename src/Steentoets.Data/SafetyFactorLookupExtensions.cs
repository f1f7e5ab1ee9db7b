/*
 * Lets any ISafetyFactors holder apply its own safety factor table to a single value, using its
 * own analysis type.
 */
using System;

namespace Steentoets.Data
{
    public static class SafetyFactorLookupExtensions
    {
        public static double ApplySafetyFactors(this ISafetyFactors lookup, double value, SafetyFactorParameterTypes type)
        {
            if (lookup == null) throw new ArgumentNullException("lookup");
            return lookup.SafetyFactors.Apply(value, type, lookup.AnalysisType);
        }
    }
}
