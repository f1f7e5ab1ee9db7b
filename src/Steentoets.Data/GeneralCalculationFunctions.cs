using System;

namespace Steentoets.Data
{
    public static class GeneralCalculationFunctions
    {
        private const double Gravity = 9.81;

        /// <summary>
        /// The breaker parameter (Iribarren number) of the slope: tan(alpha) / sqrt(2 pi Hs / (g Tp^2)).
        /// </summary>
        public static double GetBreakerParameter(double tana, double hs, double tp)
        {
            return tana / Math.Sqrt(2 * Math.PI * hs / (Gravity * tp * tp));
        }

        /// <summary>
        /// The relative density (rho - rhoWater) / rhoWater.
        /// </summary>
        public static double GetRelativeDensity(double rho, double rhoWater)
        {
            return (rho - rhoWater) / rhoWater;
        }
    }
}
