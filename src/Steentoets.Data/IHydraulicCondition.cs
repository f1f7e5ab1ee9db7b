using System.Collections.Generic;

namespace Steentoets.Data
{
    /// <summary>
    /// The hydraulic conditions of a cross section: water levels, flow velocity and the hydraulic scenarios by name.
    /// </summary>
    public interface IHydraulicCondition
    {
        double NormativeWaterLevel { get; }

        double AverageHighWaterLevel { get; }

        double FlowVelocity { get; }

        double GetLakeLevel(bool isAreaLake);

        HydraulicScenario GetHydraulicScenario(string key);

        IEnumerable<string> GetHydraulicScenarioKeys();

        double GetSignificantWaveHeight(string key, double waterLevel);

        double GetPeakPeriod(string key, double waterLevel);

        double GetSignificantWaveHeightIterated(double hs);

        double GetPeakPeriodIterated(double hMws, double hs, double sopIterate);

        double GetWaveAngle(string key, double betaDikeNormal, double waterLevel);

        double Tide(AreaNameType area);
    }
}
