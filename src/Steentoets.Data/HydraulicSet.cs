using System;
using Steentoets.Data.Specifications;

namespace Steentoets.Data
{
    /// <summary>
    /// The hydraulic loads at one water level: wave height, minimum wave height, peak period and wave direction.
    /// </summary>
    [Serializable]
    public class HydraulicSet
    {
        public double WaterLevel { get; set; }

        public double SignificantWaveHeight { get; set; }

        public double MinimumSignificantWaveHeight { get; set; }

        public double PeakPeriod { get; set; }

        public double WaveDirection { get; set; }

        public bool InfluenceWaveDirection { get; set; }

        public HydraulicScenario ParentScenario { get; set; }

        /// <summary>
        /// A set is valid when its water level, wave height and period are given.
        /// </summary>
        public bool IsValidSet()
        {
            return !new OneOrMoreInvalid().IsSatisfiedBy(new[] { WaterLevel, SignificantWaveHeight, PeakPeriod });
        }
    }
}
