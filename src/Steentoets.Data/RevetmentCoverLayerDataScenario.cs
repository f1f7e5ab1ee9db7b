using System;
using Steentoets.Infrastructure;

namespace Steentoets.Data
{
    /// <summary>
    /// Data class for revetment cover layer
    /// </summary>
    public partial class RevetmentCoverLayerData : ILogAppender, ILogSubject
    {
        /// <summary>
        /// Sets the hydraulic loading scenario type, default if empty
        /// </summary>
        /// <param name="value"></param>
        public void SetHydraulicScenarioType(string value)
        {
            // A null value throws here; only the exact empty string falls back to the default, and
            // whitespace is stored as given.
            if (value.Equals(""))
            {
                HydraulicScenarioType = DefaultHydraulicScenarioType;
                return;
            }
            HydraulicScenarioType = value;
        }

        /// <summary>
        /// Returns the key name of the predefined hydraulic scenario for the cover layer material.
        /// </summary>
        internal string GetPredefinedHydraulicScenarioKeyName()
        {
            // Column materials are checked before block materials, and every other material falls
            // through to the last key.
            if (CoverLayerMaterial.IsCoverLayerHydraulicTypeColumn())
            {
                return "columns";
            }
            if (CoverLayerMaterial.IsCoverLayerHydraulicTypeBlock())
            {
                return "blocks";
            }

            return "breuksteen";
        }

    }
}
