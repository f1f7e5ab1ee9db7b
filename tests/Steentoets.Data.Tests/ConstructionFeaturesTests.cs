/*
 * Builds a small dike profile in code and checks what the cross-section derives from its geometry
 * and hydraulics: segment types, crest, block type, cross-section type, dike toe and run-up.
 * FourSegmentProfile is shared by most tests here. Each test takes a new copy, changes layers or
 * analysis type, then calls one of CalculateConstructionFeatures, DetermineSteenType,
 * DetermineSegmentType or a Runup method. Runup is also tested alone on hand-filled RunupData.
 */
using System.Linq;
using Steentoets.Data;
using Steentoets.Infrastructure;
using Xunit;

namespace Steentoets.Data.Tests
{
    public class ConstructionFeaturesTests
    {
        /// <summary>
        /// Puts a broken-gravel upper filter and then a clay layer under the segment's existing
        /// cover layer, in that order.
        /// </summary>
        private static RevetmentSegment OnFilterAndClay(RevetmentSegment segment)
        {
            segment.RevetmentProfile.AddLayer(Model.SoilLayer(LayerTypes.UpperFilterLayer, SubSoilType.BrokenGravel, 0.2, 0.01));
            segment.RevetmentProfile.AddLayer(Model.SoilLayer(LayerTypes.ClayLayer, SubSoilType.Clay, 0, 0));
            return segment;
        }

        /// <summary>
        /// Slope, berm, slope and crest of basalt on broken gravel and clay, at normative water level 3 with Hs 1.
        /// </summary>
        internal static RevetmentCrossSectionInfo FourSegmentProfile()
        {
            // Points run along x and y. The segments are a slope from 0 to 2, a berm from 2 to
            // 2.2, a slope up to 4.2 and a level crest from x 18 to 22. That matches the expected
            // crest width 4 and crest height 4.2.
            var crossSection = Model.CrossSection(
                OnFilterAndClay(Model.Segment(0, 0, 6, 2)),
                OnFilterAndClay(Model.Segment(6, 2, 12, 2.2)),
                OnFilterAndClay(Model.Segment(12, 2.2, 18, 4.2)),
                OnFilterAndClay(Model.Segment(18, 4.2, 22, 4.2)));
            var scenario = new HydraulicScenario2011();
            // Both sets have Hs 1 and Tp 4, at levels 0 and 5, so any level between them, such as
            // the normative 3, is expected to give Hs 1 and Tp 4.
            scenario.AddHydraulicSet(new HydraulicSet { WaterLevel = 0, SignificantWaveHeight = 1, PeakPeriod = 4, WaveDirection = 180 });
            scenario.AddHydraulicSet(new HydraulicSet { WaterLevel = 5, SignificantWaveHeight = 1, PeakPeriod = 4, WaveDirection = 180 });
            var condition = new HydraulicCondition { NormativeWaterLevel = 3 };
            // The scenario name "columns" matches the basalt cover; the CSV import maps cover code
            // 26 to the same name.
            condition.AddHydraulicScenario("columns", scenario);
            crossSection.HydraulicCondition = condition;
            Model.Area(crossSection).AreaInfo.SafetyFactors = new SafetyFactors();
            return crossSection;
        }

        [Fact]
        public void FourSegmentProfileGetsItsFeatures()
        {
            var crossSection = FourSegmentProfile();
            // The log is collected before the calculation so the info message about the missing
            // toe level is caught.
            var log = Model.CollectLog(crossSection.ParentArea);

            crossSection.CalculateConstructionFeatures();

            var segments = crossSection.RevetmentSegments;
            Assert.Equal(new[] { SegmentTypes.OnderBeloop, SegmentTypes.BuitenBerm, SegmentTypes.BovenBeloop, SegmentTypes.Kruin }, segments.Select(s => s.SegmentType));
            Assert.Equal(4, crossSection.CrestWidth);
            Assert.Equal(4.2, crossSection.CrestHeight);
            Assert.All(segments, s => Assert.Equal(BlockRevetmentType.Three, s.BlockRevetmentType));
            // Only the level crest at the top is classed as a breakwater; the three lower segments
            // count as dike.
            Assert.Equal(new[] { CrossSectionType.Dike, CrossSectionType.Dike, CrossSectionType.Dike, CrossSectionType.Breakwater }, segments.Select(s => s.CrossSectionType));
            Assert.Equal(0, crossSection.LevelToeDike);
            Assert.All(segments, s => Assert.True(s.RunupZTwoProcent > 0 && s.RunupZTwoProcent < 10));
            // No toe level was given, so 0 is used and reported as info rather than as an error.
            Assert.Contains(log, m => m.MessageType == LogMessageType.Info && m.Description == "Niveau teen dijk ontbreekt; 0 m is gebruikt.");
        }
    
        [Fact]
        public void BlockRevetmentTypeFollowsCoverLayerSubLayersAndExperience()
        {
            var crossSection = FourSegmentProfile();
            var segments = crossSection.RevetmentSegments;
            // Each segment gets a different cover code so each one lands in another block
            // revetment type.
            segments[0].GetCoverLayer().CoverLayerData.CoverLayerMaterial = CoverLayerType.GetCoverLayerTypeByName("11");
            // Segment 1 gets a new profile with its cover directly on clay and no filter.
            segments[1].RevetmentProfile = new RevetmentProfile(segments[1]);
            segments[1].RevetmentProfile.AddLayer(Model.Segment(0, 0, 1, 1, "12").GetCoverLayer());
            segments[1].RevetmentProfile.AddLayer(Model.SoilLayer(LayerTypes.ClayLayer, SubSoilType.Clay, 0, 0));
            segments[2].GetCoverLayer().CoverLayerData.CoverLayerMaterial = CoverLayerType.GetCoverLayerTypeByName("35");
            segments[3].GetCoverLayer().CoverLayerData.CoverLayerMaterial = CoverLayerType.GetCoverLayerTypeByName("25.1");

            crossSection.DetermineSteenType();
            Assert.Equal(new[] { BlockRevetmentType.Nine, BlockRevetmentType.Five, BlockRevetmentType.Eleven, BlockRevetmentType.Ten }, segments.Select(s => s.BlockRevetmentType));

            // ToList forces the validation to run. After it, switching to design changes the
            // outcome for segments 0 and 2 only.
            crossSection.ParentArea.Validation().ToList();
            crossSection.ParentArea.AreaInfo.VBA_SetAnalysisType("Ontwerp");
            crossSection.DetermineSteenType();
            Assert.Equal(new[] { BlockRevetmentType.Three, BlockRevetmentType.Five, BlockRevetmentType.Unknown, BlockRevetmentType.Ten }, segments.Select(s => s.BlockRevetmentType));
        }

        [Fact]
        public void TheOuterBermNearestTheWaterLevelCounts()
        {
            // Six segments alternate between slope and level. The level ones lie at heights 1 and
            // 3, and the top level segment from x 15 to 25 lies at 5.
            var crossSection = Model.CrossSection(Model.Segment(0, 0, 3, 1), Model.Segment(3, 1, 6, 1), Model.Segment(6, 1, 9, 3),
                Model.Segment(9, 3, 12, 3), Model.Segment(12, 3, 15, 5), Model.Segment(15, 5, 25, 5));
            crossSection.HydraulicCondition = Model.Condition(1.2);
            Model.Area(crossSection).AreaInfo.SafetyFactors = new SafetyFactors();
            crossSection.DetermineSegmentType();

            Assert.Equal(3, crossSection.GetSegmentSetClosestToHToets(SegmentTypes.BuitenBerm, 1.2).Single().Geometry.Yl);
            // The expected dB of 0.2 equals the water level 1.2 minus the berm height 1.
            Assert.Equal(0.2, crossSection.GetdB(1.2), 10);
        }

        /// <summary>
        /// Columns: berm length, berm height, berm depth, Hs, breaker parameter, wave angle,
        /// expected run-up. A 20 m berm lowers 3.067 to 2.301 and a 30 degree angle to 2.865. An
        /// invalid Hs or a breaker parameter of 0 gives the invalid value.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0, 2, 1, 0, 3.06734)]
        [InlineData(0, 0, 0, 2, 2, 0, 5.93193)]
        [InlineData(0, 0, 0, 2, 1, 30, 2.86490)]
        [InlineData(20, 5, 0, 2, 1, 0, 2.30051)]
        [InlineData(0, 0, 0, InvalidValues.CInvalid, 1, 0, InvalidValues.CInvalid)]
        [InlineData(0, 0, 0, 2, 0, 0, InvalidValues.CInvalid)]
        public void RunupFollowsBreakerParameterBermAndWaveAngle(double lBerm, double bBerm, double dB, double hs, double ksi, double beta, double expected)
        {
            // CalculateOploop writes its result back into this object's oploop field.
            var data = new Runup.RunupData { LBermOploop = lBerm, BBermOploop = bBerm, dBOploop = dB, hs_toets = hs, ksi_toets = ksi, beta = beta };

            new Runup().CalculateOploop(data);

            Assert.Equal(expected, data.oploop, 4);
        }

        [Fact]
        public void RunupOfASegmentUsesTheHydraulicCondition()
        {
            var crossSection = FourSegmentProfile();
            crossSection.DetermineSegmentType();
            var segment = crossSection.RevetmentSegments[0];

            // Calculate reads the segment's hydraulic condition and stores its intermediate values
            // on the segment.
            new Runup().Calculate(segment);

            Assert.Equal(1, segment.SignificantWaveHeightAtNormativeLevel);
            Assert.Equal(4, segment.PeakPeriodAtNormativeLevel);
            Assert.Equal(0.9, segment.dbRunup, 10);
            // 6 is the horizontal length of the berm from x 6 to 12.
            Assert.Equal(6, segment.BBermRunup, 10);
            Assert.Equal(GeneralCalculationFunctions.GetBreakerParameter(segment.TanaRunup, 1, 4), segment.ksi_op_toets, 10);
            Assert.True(segment.RunupZTwoProcent > 0 && segment.RunupZTwoProcent < 3);
            // A peak period of 0 makes the breaker parameter fail with an ArgumentException.
            Assert.Throws<System.ArgumentException>(() => new Runup().CalculateKsiOploop(new Runup.RunupData { hs_toets = 1, tp_toets = 0 }));
        }
    }
}
