/*
 * Tests the calculation results built on a validated segment. CoverLayerFeatures writes
 * permeabilities and the leakage length back into the layer data and the segment result.
 * CalculationResult gathers validation results, log messages and stored segment results for each
 * cross section. RevetmentSegmentResult reports input values and corrected scores and can be
 * copied. ValidatedSegment runs the area's full validation first, so derived values such as the
 * joint width are in place, and log lists are attached only afterwards, so each test sees just the
 * messages of the step it checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steentoets.Data;
using Steentoets.Infrastructure;
using Steentoets.Specification.Validation;
using Xunit;

namespace Steentoets.Data.Tests
{
    public class ResultsTests
    {
        /// <summary>
        /// The segment has cover code 26, a 0.2 m broken-gravel filter with D15 0.01 and porosity
        /// 0.35, block type Three, and the two-set columns condition at normative water level 3;
        /// ToList makes the whole validation run.
        /// </summary>
        private static RevetmentSegment ValidatedSegment(out Area area)
        {
            var segment = Model.Segment(0, 0, 6, 2);
            segment.RevetmentProfile.AddLayer(Model.SoilLayer(LayerTypes.UpperFilterLayer, SubSoilType.BrokenGravel, 0.2, 0.01));
            segment.GetUpperFilterLayer().SoilData.SetPorosity(0.35);
            segment.BlockRevetmentType = BlockRevetmentType.Three;
            var crossSection = Model.CrossSection(segment);
            crossSection.HydraulicCondition = Model.Condition(3);
            area = Model.Area(crossSection);
            area.AreaInfo.SafetyFactors = new SafetyFactors();
            area.Validation().ToList();
            return segment;
        }

        [Fact]
        public void CoverLayerPermeabilityAndLeakageLengthAreWrittenBack()
        {
            Area area;
            var segment = ValidatedSegment(out area);
            var log = Model.CollectLog(area);
            // d_top_rek equals the 0.25 m cover thickness set by Model.Segment.
            var result = new RevetmentSegmentResult(segment) { d_top_rek = 0.25 };

            new CoverLayerFeatures().Calculate(segment, result);

            var coverLayer = segment.GetCoverLayer().CoverLayerData;
            // KTop is the sum of the parallel and perpendicular joint parts, each of which lies
            // between 1e-6 and 1.
            Assert.InRange(coverLayer.KTopLangs, 1e-6, 1);
            Assert.InRange(coverLayer.KTopStoot, 1e-6, 1);
            Assert.Equal(coverLayer.KTopLangs + coverLayer.KTopStoot, coverLayer.KTop, 10);
            // 0.125 is half the 0.25 m cover thickness, the minimum that the hole test reaches.
            Assert.True(coverLayer.LeakageLength >= 0.125);
            Assert.True(coverLayer.LeakageLengthEnlargedCoverLayerThickness > coverLayer.LeakageLength);
            // The filter permeability is also written back, as 0.118448 for this filter.
            Assert.Equal(0.118448, segment.GetUpperFilterLayer().SoilData.Kf, 5);
            Assert.Equal(coverLayer.KTop, result.LinearizedPermeabilityCoverLayer);
            Assert.DoesNotContain(log, m => m.MessageType != LogMessageType.Info);
        }

        [Fact]
        public void JointPermeabilityOfKTopVoeg()
        {
            var data = new KTopVoeg.KTopVoegData
            {
                AfTop = BlockRevetmentFunctions.CalculateAfTop(0.01, 0.35),
                BfTop = BlockRevetmentFunctions.CalculateBfTop(0.01, 0.35),
                S = BlockRevetmentFunctions.CalculateSLangsVoeg(0.003),
                Aro = BlockRevetmentFunctions.CalculateAroLangsVoeg(0.003, 0.3),
                D = 0.3,
                D15 = 0.01,
                NInwasInstroom = 0.6,
                NInstroom = 0.6
            };

            Assert.Equal(0.018289, new KTopVoeg().CalculateKTopLangs(data), 5);
        }

        [Fact]
        public void HolesAddTheirPermeabilityAndSeepageLengthHasAMinimum()
        {
            Area area;
            var segment = ValidatedSegment(out area);
            var log = Model.CollectLog(area);
            var hole = new Hole();
            // Two holes of size 0.001; KTopGat counts once per hole in KTop.
            hole.SetGatAantal(2);
            hole.SetGatGrootte(0.001);
            segment.GetCoverLayer().CoverLayerData.AddHole(hole);
            // A 0.1 mm filter pushes the leakage length below its minimum, so it is set to 0.5 ×
            // 0.25 = 0.125 and a message is logged.
            segment.GetUpperFilterLayer().SoilData.SetThicknessFilterLayer(0.0001);

            new CoverLayerFeatures().Calculate(segment, new RevetmentSegmentResult(segment) { d_top_rek = 0.25 });

            var coverLayer = segment.GetCoverLayer().CoverLayerData;
            Assert.InRange(hole.KTopGat, 1e-9, 1);
            Assert.Equal(coverLayer.KTopLangs + coverLayer.KTopStoot + 2 * hole.KTopGat, coverLayer.KTop, 10);
            Assert.Equal(0.125, coverLayer.LeakageLength);
            Assert.Contains(log, m => m.Description == "De leklengte is op de minimale waarde 0,5 D gezet.");
        }

        [Fact]
        public void ResultsAndMessagesAreCollectedPerSegment()
        {
            var first = Model.Segment(0, 0, 6, 2);
            var second = Model.Segment(6, 2, 12, 4);
            var crossSection = Model.CrossSection(first, second);
            // The area is built only so that the cross section and its segments have parents.
            Model.Area(crossSection);
            var stored = new[] { new RevetmentSegmentResult(first), new RevetmentSegmentResult(second) };
            var calculation = new CalculationResult();

            // The error is found through its Tag and the information through its Subject; both
            // count for the first segment.
            calculation.AddValidationResults(new[]
            {
                new ValidationResult { MessageType = ValidationResultType.Error, Tag = first, Text = "fout" },
                new ValidationResult { MessageType = ValidationResultType.Information, Subject = first, Text = "info" }
            });
            calculation.AddCrossSectionResults(crossSection, stored);
            calculation.AddLogInfo(new LogMessage(LogMessageType.Warning, second.GetCoverLayer(), "waarschuwing"));
            // The same warning added twice is counted once.
            calculation.AddLogInfo(new LogMessage(LogMessageType.Warning, second.GetCoverLayer(), "waarschuwing"));
            // The results are taken now, before the additions below.
            var results = calculation.GetCrossSectionResults(crossSection).ToList();

            Assert.Equal(2, calculation.ValidationResultsCount(first));
            Assert.True(calculation.ContainsValidationResultFor(first));
            Assert.False(calculation.ContainsValidationResultFor(second));
            // A warning for the second segment added after this point does not make
            // ContainsValidationResultFor report that segment.
            calculation.AddValidationResults(new[] { new ValidationResult { MessageType = ValidationResultType.Warning, Tag = second, Text = "let op" } });
            calculation.AddLogInfo(new LogMessage(LogMessageType.Error, first, "fout in de berekening"));
            Assert.False(calculation.ContainsValidationResultFor(second));
            Assert.True(calculation.ContainsRevetmentSegmentResultFor(crossSection, second));
            Assert.Equal(2, results.Count);
            // The first segment had validation results, so its result is a new object that holds
            // them as log messages; the second comes back as the stored object itself.
            Assert.NotSame(stored[0], results[0]);
            Assert.Equal("fout", results[0].LogMessageErrors.Single().Description);
            Assert.Equal("info", results[0].LogMessageInfo.Single().Description);
            Assert.Same(stored[1], results[1]);
            Assert.Equal("waarschuwing", results[1].GetLogMessage(LogMessageType.Warning, 0));
            Assert.Equal(1, results[1].Count(LogMessageType.Warning));
            // A validation result with neither a Tag nor a Subject is rejected.
            Assert.Throws<ArgumentException>(() => calculation.AddValidationResults(new[] { new ValidationResult { Text = "zonder onderwerp" } }));
        }

        [Fact]
        public void CareWarningIsRemovedWhenASegmentHasErrors()
        {
            var segment = Model.Segment(0, 0, 6, 2);
            Model.Area(Model.CrossSection(segment));
            var care = ResourceManager.GetResourceString("WarningToetsOpmaatZorgPlichtID");
            var result = new RevetmentSegmentResult(segment);
            result.AddLogMessages(new[] { new LogMessage(LogMessageType.Warning, segment, care) }, LogMessageType.Warning);
            segment.BlockRevetmentType = BlockRevetmentType.Three;
            var calculation = new CalculationResult();

            // Without errors the care warning stays; once an error is added, it is removed.
            calculation.RemoveMessageIfErrors(result, care);
            Assert.Equal(1, result.Count(LogMessageType.Warning));

            result.AddLogMessages(new[] { new LogMessage(LogMessageType.Error, segment, "fout") }, LogMessageType.Error);
            calculation.RemoveMessageIfErrors(result, care);
            Assert.Equal(0, result.Count(LogMessageType.Warning));
        }

        [Fact]
        public void SegmentResultReportsInputAndMapsScores()
        {
            Area area;
            var segment = ValidatedSegment(out area);
            var result = new RevetmentSegmentResult(segment) { ScoreFilter = ScoreType.Advanced, FinalJudgement = ScoreType.Sufficient };

            // Input values are read through the segment: the 0.25 cover thickness, the joint width
            // derived from an open area of 0.1, and the 0.2 m filter.
            Assert.Equal(0.25, result.ThicknessCoverLayer);
            Assert.Equal(0.0162278, result.WidthJointsPerpendicularWaterLine, 6);
            Assert.Equal(0.2, result.ThicknessUpperFilterLayer);
            // Before any calculation, the leakage length and DOver read 1e30 and f_g_t_eenvoudig
            // reads 99.
            Assert.Equal(1e30, result.LeakageLength);
            Assert.Equal(1e30, result.DOver);
            Assert.Equal(99, result.f_g_t_eenvoudig);
            Assert.Equal(ScoreType.Advanced, result.ScoreFilter);
            // The corrected scores map Advanced to NietStabiel and Sufficient to Stabiel.
            Assert.Equal(ScoreType.NietStabiel, result.ScoreFilterCorrected);
            Assert.Equal(ScoreType.Stabiel, result.EindJudgementCorrected);
            Assert.Equal(BlockRevetmentType.Three, result.BlockRevetmentType);

            // The score getters read the area's analysis type when they are called, so in Design
            // both filter scores read NotGood.
            area.AreaInfo.VBA_SetAnalysisType("Design");
            Assert.Equal(ScoreType.NotGood, result.ScoreFilter);
            Assert.Equal(ScoreType.NotGood, result.ScoreFilterCorrected);
        }

        [Fact]
        public void SegmentResultCopiesKeepTheSegment()
        {
            Area area;
            var segment = ValidatedSegment(out area);
            var result = new RevetmentSegmentResult(segment) { DOver = 0.1, ValidationResults = new List<ValidationResult> { new ValidationResult { Text = "x", Subject = segment } } };

            // Copy() keeps the same segment and gives a new ValidationResults list with the same
            // items; Copy(result) takes values such as DOver into target but leaves target's own
            // segment in place.
            var copy = result.Copy();
            var target = new RevetmentSegmentResult(Model.Segment(0, 0, 6, 2));
            target.Copy(result);

            Assert.Same(segment, copy.RevetmentSegment);
            Assert.Equal(0.1, copy.DOver);
            Assert.NotSame(result.ValidationResults, copy.ValidationResults);
            Assert.Equal("x", copy.ValidationResults.Single().Text);
            Assert.NotSame(segment, target.RevetmentSegment);
            Assert.Equal(0.1, target.DOver);
        }
    }
}
