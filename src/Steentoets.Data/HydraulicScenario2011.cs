/*
 * Computes the wave angle against the dike orientation for the 2011 scenario. It first returns 0
 * when either direction is invalid. Otherwise it folds both directions by 360, takes the smaller
 * difference between them, and then subtracts a 15-degree margin.
 */
using System;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
    [Serializable]
    public class HydraulicScenario2011 : HydraulicScenario
    {
        internal override double GetWaveAngle(double beta_dijk, double waterLevel)
        {
            if (InvalidValues.IsInvalidDoubleValue(beta_dijk))
            {
                return 0;
            }

            var hydraulicSet = GetHydraulicSetForWaterLevel(waterLevel);
            if ((new[] { hydraulicSet.WaveDirection }).IfSatisfied(new Specifications.OneOrMoreInvalid()))
            {
                return 0;
            }

            if (Math.Abs(beta_dijk) > 180)
                beta_dijk += Math.Sign(beta_dijk) * -360;

            if (Math.Abs(hydraulicSet.WaveDirection) > 180)
                hydraulicSet.WaveDirection += Math.Sign(hydraulicSet.WaveDirection) * -360;

            // Example: a wave direction of 350 folds to -10, and with a dike direction of 10 the
            // difference is 20. The next step reduces that to 5.
            var waveAngle = Math.Abs(hydraulicSet.WaveDirection - beta_dijk);
            if (waveAngle > 180)
            {
                waveAngle = Math.Abs(waveAngle - 360);
            }

            // Differences below 15 count as head-on and return 0; larger ones lose 15 degrees, so
            // 40 becomes 25.
            waveAngle = (waveAngle < 15) ? 0 : (waveAngle - 15);
            return waveAngle;
        }

    }
}
