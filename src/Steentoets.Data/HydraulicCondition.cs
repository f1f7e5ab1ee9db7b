using System;
using System.Collections.Generic;
using System.Linq;
using Steentoets.Infrastructure;
using Steentoets.Specification;

namespace Steentoets.Data
{
    /// <summary>
    /// The hydraulic conditions of a cross section. The loads at a water level come from the hydraulic
    /// scenario that a segment names (e.g. "columns", "blocks", "breuksteen").
    /// </summary>
    [Serializable]
    public class HydraulicCondition : IHydraulicCondition, ILogAppender, ILogAppenderProvider
    {
        private const double Gravity = 9.81;

        private readonly Dictionary<string, HydraulicScenario> hydraulicScenarios = new Dictionary<string, HydraulicScenario>();

        [NonSerialized]
        private Action<LogMessage> logAppender;

        [NonSerialized]
        private Func<Action<LogMessage>> logAppenderProvider;

        public double NormativeWaterLevel { get; set; }

        public double AverageHighWaterLevel { get; set; }

        public double AverageLowWaterLevel { get; set; }

        public double FlowVelocity { get; set; }

        public double LakeLevel { get; set; }

        /// <summary>
        /// The appender that is set, else the one of the owner that provides it; it is handed on to the scenarios.
        /// </summary>
        public Action<LogMessage> LogAppender
        {
            get { return logAppender ?? (logAppenderProvider == null ? null : logAppenderProvider()); }
            set
            {
                logAppender = value;
                foreach (var scenario in hydraulicScenarios.Values)
                {
                    scenario.LogAppender = value;
                }
            }
        }

        public Func<Action<LogMessage>> LogAppenderProvider
        {
            set { logAppenderProvider = value; }
        }

        public void AddHydraulicScenario(string key, HydraulicScenario scenario)
        {
            scenario.LogAppender = LogAppender;
            hydraulicScenarios[key] = scenario;
        }

        public HydraulicScenario GetHydraulicScenario(string key)
        {
            HydraulicScenario scenario;
            return hydraulicScenarios.TryGetValue(key, out scenario) ? scenario : null;
        }

        public IEnumerable<string> GetHydraulicScenarioKeys()
        {
            return hydraulicScenarios.Keys.ToList();
        }

        /// <summary>
        /// True when none of the sets of the scenario holds a water level, wave height and period.
        /// </summary>
        public bool AreAllHydraulicScenarioEmpty(string key)
        {
            var scenario = GetHydraulicScenario(key);
            return scenario == null || scenario.HydraulicSets.All(set => !set.IsValidSet());
        }

        /// <summary>
        /// True when one of the lowest sets of the scenario lacks a water level, wave height or period.
        /// </summary>
        public bool IsHydraulicScenarioEmpty(string key)
        {
            var scenario = GetHydraulicScenario(key);
            return scenario == null || !scenario.IsValidSet();
        }

        public double GetLakeLevel(bool isAreaLake)
        {
            return isAreaLake ? LakeLevel : AverageHighWaterLevel;
        }

        public double GetSignificantWaveHeight(string key, double waterLevel)
        {
            return GetHydraulicScenario(key).GetWaveHeight(waterLevel);
        }

        public double GetPeakPeriod(string key, double waterLevel)
        {
            return GetHydraulicScenario(key).GetPeriod(waterLevel);
        }

        public double GetWaveAngle(string key, double betaDikeNormal, double waterLevel)
        {
            return GetHydraulicScenario(key).GetWaveAngle(betaDikeNormal, waterLevel);
        }

        /// <summary>
        /// The wave height of an iteration step, kept within the bounds that the scenarios apply.
        /// </summary>
        public double GetSignificantWaveHeightIterated(double hs)
        {
            return Math.Max(Math.Min(hs, HydraulicScenario.CMaxWaveHeight), 0.1);
        }

        /// <summary>
        /// The peak period that gives the wave height the wave steepness of the iteration step: sop = 2 pi Hs / (g Tp^2).
        /// </summary>
        public double GetPeakPeriodIterated(double hMws, double hs, double sopIterate)
        {
            return Math.Sqrt(2 * Math.PI * hs / (Gravity * sopIterate));
        }

        /// <summary>
        /// The tidal range, average high water less average low water; lakes have no tide.
        /// </summary>
        public double Tide(AreaNameType area)
        {
            return new AnyOfSpecification<AreaNameType>(AreaNameType.Randmeren, AreaNameType.IJsselmeer, AreaNameType.Markermeer).IsSatisfiedBy(area)
                ? 0.0
                : AverageHighWaterLevel - AverageLowWaterLevel;
        }
    }
}
