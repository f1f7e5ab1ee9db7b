/*
 * Unit tests pin down how SafetyFactors changes a value for one parameter type. Factors act only
 * in a Design analysis. A reducing factor divides and then subtracts. An enlarging factor
 * multiplies and then moves away from zero. Bad input throws ArgumentException, and AreaInfo
 * passes its own analysis type through.
 */
using System;
using Steentoets.Data;
using Xunit;

namespace Steentoets.Data.Tests
{
    public class SafetyFactorsTests
    {
        [Fact]
        public void FactorsApplyOnlyInDesign()
        {
            var factors = new SafetyFactors();

            Assert.Equal(0.25, factors.Apply(0.3, SafetyFactorParameterTypes.CoverLayerThickness, AnalysisType.Design), 10);
            Assert.Equal(0.3, factors.Apply(0.3, SafetyFactorParameterTypes.CoverLayerThickness, AnalysisType.SafetyAssessment));
            Assert.Equal(0.0, factors.Apply(0.0, SafetyFactorParameterTypes.CoverLayerThickness, AnalysisType.Design));

            // Reducing factor with offset 0.05 and multiplier 1.2: 0.3 / 1.2 - 0.05 = 0.2.
            factors.Set(SafetyFactorParameterTypes.FilterThickness, 0.05, 1.2, true);
            Assert.Equal(0.2, factors.Apply(0.3, SafetyFactorParameterTypes.FilterThickness, AnalysisType.Design), 10);
        }

        [Fact]
        public void AreaInfoAppliesItsFactorsForItsAnalysisType()
        {
            var areaInfo = new AreaInfo { SafetyFactors = new SafetyFactors() };
            Assert.Equal(0.3, areaInfo.ApplySafetyFactors(0.3, SafetyFactorParameterTypes.CoverLayerThickness));

            // Before this call the area's analysis type leaves the value unchanged.
            areaInfo.VBA_SetAnalysisType("Design");
            Assert.Equal(0.25, areaInfo.ApplySafetyFactors(0.3, SafetyFactorParameterTypes.CoverLayerThickness), 10);
        }

        [Fact]
        public void EnlargingFactorsWorkOnBothSigns()
        {
            var factors = new SafetyFactors();
            // Enlarging factor with offset 0.1 and multiplier 2.0.
            factors.Set(SafetyFactorParameterTypes.CoverLayerSlope, 0.1, 2.0, false);

            Assert.Equal(0.6, factors.Apply(0.25, SafetyFactorParameterTypes.CoverLayerSlope, AnalysisType.Design), 10);
            // The offset follows the sign: -1.0 * 2.0 - 0.1 = -2.1, just as 0.25 * 2.0 + 0.1 =
            // 0.6.
            Assert.Equal(-2.1, factors.Apply(-1.0, SafetyFactorParameterTypes.CoverLayerSlope, AnalysisType.Design), 10);
        }

        [Fact]
        public void BadMultiplicationOrUnknownTypeThrows()
        {
            var factors = new SafetyFactors();

            var bad = Assert.Throws<ArgumentException>(() => factors.Set(SafetyFactorParameterTypes.CoverLayerSlope, 0.0, 0.0));
            // StartsWith allows for text that ArgumentException may append after the message, such
            // as the parameter name.
            Assert.StartsWith("De vermenigvuldigingsfactor moet groter dan nul zijn.", bad.Message);
            var unknown = Assert.Throws<ArgumentException>(() => factors.Get((SafetyFactorParameterTypes) 99));
            Assert.StartsWith("De veiligheidsfactor 99 staat niet in de tabel.", unknown.Message);
        }
    }
}
