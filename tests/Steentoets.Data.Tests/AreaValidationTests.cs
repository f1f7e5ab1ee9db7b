/*
 * Builds small areas, cross sections and segments, runs area validation, and checks which texts
 * come back at which severity and on which object. Some tests also check the values that
 * validation fills in or changes on the model. The expected texts are the Dutch result texts.
 */
using System.Linq;
using Steentoets.Data;
using Steentoets.Specification.Validation;
using Xunit;

namespace Steentoets.Data.Tests
{
    public class AreaValidationTests
    {
        /// <summary>
        /// Tag is compared with ==, which for object is a reference comparison. The tag must
        /// therefore be the very instance the test passes, such as area.AreaInfo or the segment.
        /// </summary>
        private static string[] Texts(System.Collections.Generic.IEnumerable<ValidationResult> results, ValidationResultType type, object tag)
        {
            return results.Where(r => r.MessageType == type && r.Tag == tag).Select(r => r.Text).ToArray();
        }

        [Fact]
        public void ModelWithoutSafetyFactorsOrHydraulicsIsReported()
        {
            var segment = Model.Segment(0, 0, 6, 2);
            var crossSection = Model.CrossSection(segment);
            var area = Model.Area(crossSection);

            var results = area.Validation().ToList();

            // Without safety factors, the area gets only a warning, but the cross section gets an
            // error.
            Assert.Contains("Er zijn geen veiligheidsfactoren opgegeven.", Texts(results, ValidationResultType.Warning, area.AreaInfo));
            Assert.Contains("Er zijn geen hydraulische randvoorwaarden.", Texts(results, ValidationResultType.Error, segment));
            Assert.Contains("Er zijn geen veiligheidsfactoren.", Texts(results, ValidationResultType.Error, crossSection));
            // 1e30 is the value OneOrMoreInvalid documents as invalid, so a result without
            // hydraulic loads holds an invalid wave height.
            Assert.Equal(1e30, new RevetmentSegmentResult(segment).HsAtHydraulicCondition);
        }

        [Fact]
        public void SegmentWithoutCoverMaterialIsReported()
        {
            var segment = Model.Segment(0, 0, 6, 2);
            // Clearing the material alone triggers the unknown-cover warning. Hydraulics and
            // safety factors are set, so it is not masked by the errors of the first test.
            segment.GetCoverLayer().CoverLayerData.CoverLayerMaterial = null;
            var crossSection = Model.CrossSection(segment);
            crossSection.HydraulicCondition = Model.Condition(3);
            var area = Model.Area(crossSection);
            area.AreaInfo.SafetyFactors = new SafetyFactors();

            var results = area.Validation().ToList();

            Assert.Contains("Het toplaagtype is onbekend.", Texts(results, ValidationResultType.Warning, segment));
            // The stability factor still comes out as 1.0 for a segment without cover material.
            Assert.Equal(1.0, segment.StabilityFactor());
        }

        [Fact]
        public void SegmentsThatDoNotConnectAreReportedAndDefaultsFilled()
        {
            var first = Model.Segment(0, 0, 6, 2);
            var second = Model.Segment(6, 2.3, 12, 4);
            var crossSection = Model.CrossSection(first, second);
            crossSection.HydraulicCondition = Model.Condition(3);
            var area = Model.Area(crossSection);
            area.AreaInfo.SafetyFactors = new SafetyFactors();

            var results = area.Validation().ToList();

            // Equal against a one-element array demands that this is the only error on the second
            // segment. The next line demands that the first segment gets none, so the connection
            // error lands on the later segment.
            Assert.Equal(new[] { "De segmenten sluiten niet op elkaar aan." }, Texts(results, ValidationResultType.Error, second));
            Assert.Empty(Texts(results, ValidationResultType.Error, first));
            // Validation fills defaults as a side effect: after it, the second segment has block
            // density 2900 and configuration PURE_SAND.
            Assert.Equal(2900, second.GetCoverLayer().CoverLayerData.DensityBlock);
            Assert.Equal(ConfigurationStructureType.PURE_SAND, second.ConfigurationStructure);
        }
    
        [Fact]
        public void ProfileShapeRules()
        {
            var flat = Model.Segment(0, 1, 10, 1.5);
            var down = Model.Segment(10, 1.5, 16, 0.5);
            var up = Model.Segment(9, 0.5, 12, 4);
            var crossSection = Model.CrossSection(flat, down, up);
            crossSection.HydraulicCondition = Model.Condition(3);
            crossSection.SetLevelToeDike(0);
            crossSection.SetSlopeForShore(0.8);
            var area = Model.Area(crossSection);
            area.AreaInfo.SafetyFactors = new SafetyFactors();

            // One run yields several shape errors on different segments at once, so the checks do
            // not stop at the first finding.
            var results = area.Validation().ToList();

            Assert.Contains("Het meest zeewaartse segment is te flauw en ligt boven de teen.", Texts(results, ValidationResultType.Error, flat));
            Assert.Contains("Het profiel bevat een kuil.", Texts(results, ValidationResultType.Error, up));
            Assert.Contains("Controleer de stabiliteit van de teen: het laatste segment is steil.", Texts(results, ValidationResultType.Error, up));
            Assert.Contains("De volgorde van de segmenten is onjuist.", Texts(results, ValidationResultType.Error, flat));
            // Single requires exactly one result on the cross section that mentions SlopeForShore,
            // after the slope was set to 0.8.
            Assert.Single(results, r => r.Subject == crossSection && r.Text.Contains("SlopeForShore"));
        }
    
        [Fact]
        public void ImportMessagesAndClayBuildUpBecomeResults()
        {
            var segment = Model.Segment(0, 0, 6, 2);
            var clay = Model.SoilLayer(LayerTypes.ClayLayer, SubSoilType.Clay, 0, 0);
            clay.ThicknessClay = 0.5;
            segment.RevetmentProfile.AddLayer(clay);
            // The message is created from a resource id, and the assertion below expects the
            // readable text, so the id must be resolved to its text.
            segment.SetDataImportMessages(new[] { new Message("ErrorDijkopbouwKleilaagdikteOntbreektID", MessageTypes.Error) });
            var crossSection = Model.CrossSection(segment);
            crossSection.HydraulicCondition = Model.Condition(3);
            var area = Model.Area(crossSection);
            area.AreaInfo.SafetyFactors = new SafetyFactors();

            var results = area.Validation().ToList();

            // The clay layer has a thickness of 0.5, but the imported message still becomes an
            // error on the segment.
            Assert.Contains("Er is een kleilaag opgegeven maar de kleilaagdikte ontbreekt.", Texts(results, ValidationResultType.Error, segment));
            Assert.Contains("Er is een kleilaag aangenomen.", Texts(results, ValidationResultType.Warning, segment));
            Assert.Contains("De kleikwaliteit is op s gezet.", Texts(results, ValidationResultType.Info, segment));
            // Validation changes the model: the configuration becomes clay between sand core and
            // revetment, and the clay layer's quality becomes S.
            Assert.Equal(ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT, segment.ConfigurationStructure);
            Assert.Equal(ClayQualityType.S, clay.ClayQuality);
        }
    }
}
