/*
 * Tests the Validation methods of cover layer, soil and geotextile data, and the sand asphalt
 * setter. These return ValidationResults or log messages, and they also write derived or default
 * values back into the object. A test therefore validates first and then reads the corrected
 * properties. The cover layer tests treat joint width and relative open area as two views of one
 * quantity, next to thickness limits, grouting and density; the soil tests cover grain sizes and
 * filter thickness per layer type. Some checks run through a segment and area built by Model so
 * that messages reach the area's log, and geotextile defaults also end up in the static
 * GeoMessage.
 */
using System.Collections.Generic;
using System.Linq;
using Steentoets.Data;
using Steentoets.Infrastructure;
using Steentoets.Specification.Validation;
using Xunit;

namespace Steentoets.Data.Tests
{
    public class LayerValidationTests
    {
        /// <summary>
        /// Blocks are 0.3 × 0.3 m; when no relative open area is given, Validation must derive it
        /// or report it missing.
        /// </summary>
        private static RevetmentCoverLayerData CoverLayer(string code, double thickness, double? relativeOpenArea = null)
        {
            var data = new RevetmentCoverLayerData { CoverLayerMaterial = CoverLayerType.GetCoverLayerTypeByName(code) };
            data.SetThicknessCoverLayer(thickness);
            data.SetBlockWidth(0.3);
            data.SetBlockLength(0.3);
            data.SetRelativeOpenArea(relativeOpenArea);
            return data;
        }

        /// <summary>
        /// Texts of one result type, in the order Validation gave them.
        /// </summary>
        private static string[] Texts(IEnumerable<ValidationResult> results, ValidationResultType type)
        {
            return results.Where(r => r.MessageType == type).Select(r => r.Text).ToArray();
        }

        [Fact]
        public void CoverLayerJointsDensityAndOpeningAreDefaulted()
        {
            var data = CoverLayer("26", 0.25);
            // The joint width asserted below is the s that solves (s(0.3 + s) + 0.3s) / (0.3 + s)²
            // = 0.1, the open-area relation the block test checks. Rearranged, this is 0.9s² +
            // 0.54s − 0.009 = 0, which gives s ≈ 0.0162278, so these two arguments amount to a
            // relative open area of 0.1.
            data.SetRelativeOpenArea(10, 0.01);

            // ToList runs Validation completely, so the properties below are read after it has
            // filled them in.
            var results = data.Validation().ToList();

            Assert.Empty(Texts(results, ValidationResultType.Error));
            Assert.Equal(4, Texts(results, ValidationResultType.Information).Length);
            Assert.Equal(0.0162278, data.WidthJointsPerpendicularWaterLine, 6);
            Assert.Equal(0.0162278, data.WidthJointsParallelWaterLine, 6);
            Assert.Equal(2900, data.DensityBlock);
            Assert.Equal(0.07, data.Opening, 10);
            Assert.Equal(GroutedType.NotGrouted, data.GroutedType);
        }

        [Fact]
        public void CoverLayerThicknessRules()
        {
            // A thin layer is an error, a 0.7 m layer only a warning, and a missing thickness an
            // error with its own text.
            Assert.Equal(new[] { string.Format("De toplaag ({0} m) is te dun.", 0.03) }, Texts(CoverLayer("26", 0.03, 0.1).Validation(), ValidationResultType.Error));
            Assert.Equal(new[] { string.Format("De toplaag ({0} m) is erg dik.", 0.7) }, Texts(CoverLayer("26", 0.7, 0.1).Validation(), ValidationResultType.Warning));
            Assert.Contains("De toplaagdikte ontbreekt.", Texts(CoverLayer("26", InvalidValues.CInvalid, 0.1).Validation(), ValidationResultType.Error));
        }

        [Fact]
        public void BlockJointWidthIsCopiedAndGivesOmegaAndOpening()
        {
            var data = CoverLayer("11", 0.2);
            data.SetWidthJointsPerpendicularWaterLine(0.01);
            // A parallel joint width of 0 is replaced by the perpendicular one.
            data.SetWidthJointsParallelWaterLine(0);

            var results = data.Validation().ToList();

            Assert.Empty(Texts(results, ValidationResultType.Error));
            Assert.Equal(0.01, data.WidthJointsParallelWaterLine);
            // Relative open area from joints s = 0.01 around 0.3 × 0.3 blocks: (0.01 × 0.31 + 0.01
            // × 0.3) / 0.31² ≈ 0.0635.
            Assert.Equal((0.01 * 0.31 + 0.01 * 0.3) / (0.31 * 0.31), data.RelativeOpenArea, 10);
            // For this material the opening equals the joint width, and the default density
            // differs from the 2900 of code 26.
            Assert.Equal(0.01, data.Opening);
            Assert.Equal(2300, data.DensityBlock);
        }

        [Fact]
        public void CoverLayerErrorsForJointsGroutingAndDensity()
        {
            var wide = CoverLayer("11", 0.2);
            // Joints of 0.3 m, as wide as the blocks themselves, are reported as too wide.
            wide.SetWidthJointsPerpendicularWaterLine(0.3);
            wide.SetWidthJointsParallelWaterLine(0.3);
            Assert.Contains(string.Format("Spleetbreedte te groot: Sl = {0} m, Ss = {0} m.", 0.3), Texts(wide.Validation(), ValidationResultType.Error));

            // Code 26.01 is grouted with asphalt: its joint width stays 0, and a VGD result of
            // 2000 is an error.
            var grouted = CoverLayer("26.01", 0.25);
            grouted.SetResultVGDMeasurement(2000);
            Assert.Contains(string.Format("Het resultaat van de VGD-meting ({0}) is te groot.", 2000), Texts(grouted.Validation(), ValidationResultType.Error));
            Assert.Equal(GroutedType.GroutedAsphalt, grouted.GroutedType);
            Assert.Equal(0, grouted.WidthJointsPerpendicularWaterLine);

            var heavy = CoverLayer("26", 0.25, 0.1);
            heavy.SetDensityBlock(5000);
            // Exactly one error, and its text names DensityBlock.
            Assert.Single(Texts(heavy.Validation(), ValidationResultType.Error), text => text.Contains("DensityBlock"));
        }

        [Fact]
        public void OverlaidOpenAreaIsReducedOnceAndMissingStaysMissing()
        {
            // Two runs leave 0.1 reduced only once, to 0.08; a second reduction would have given
            // 0.064.
            var overlaid = CoverLayer("27.13", 0.25, 0.1);
            overlaid.Validation().ToList();
            overlaid.Validation().ToList();
            Assert.Equal(0.08, overlaid.RelativeOpenArea, 10);

            // With neither a joint width nor an open area, this is the only error.
            Assert.Equal(new[] { "De spleetbreedte en het relatief open oppervlak ontbreken." }, Texts(CoverLayer("27.13", 0.25).Validation(), ValidationResultType.Error));
        }

        [Fact]
        public void CoverLayerWithoutMaterialReportsTheMissingMaterial()
        {
            var data = new RevetmentCoverLayerData();
            data.SetThicknessCoverLayer(0.25);
            data.SetRelativeOpenArea(0.1);

            // Without a material, the message names double.MinValue as the value used.
            Assert.Contains(string.Format("Het toplaagmateriaal ontbreekt; waarde {0} is gebruikt.", double.MinValue), Texts(data.Validation(), ValidationResultType.Error));
        }

        [Fact]
        public void FineUpperFilterIsResetAndDefaultsDerived()
        {
            var filter = new RevetmentSoilData { LayerTypes = LayerTypes.UpperFilterLayer, SubSoilType = SubSoilType.BrokenGravel };
            filter.SetThicknessFilterLayer(0.2);
            // A D15 of 0.002 is finer than the first filter accepts, so it is raised to 0.003 with
            // a warning; D50 then becomes 0.0036, which is 1.2 times the corrected D15.
            filter.SetD15(0.002);

            var results = filter.Validation(26).ToList();

            Assert.Equal(new[] { string.Format("D15 van de eerste filterlaag ({0} m) is te fijn; 0,003 m is gebruikt.", 0.002) }, Texts(results, ValidationResultType.Warning));
            Assert.Equal(2, Texts(results, ValidationResultType.Information).Length);
            Assert.Empty(Texts(results, ValidationResultType.Error));
            Assert.Equal(0.003, filter.D15);
            Assert.Equal(0.0036, filter.D50, 10);
            Assert.Equal(0.4, filter.Porosity);
            Assert.Equal(0, filter.D90);
        }

        [Fact]
        public void SandGrainSizesAreDerived()
        {
            var sand = new RevetmentSoilData { LayerTypes = LayerTypes.SandLayer, SubSoilType = SubSoilType.Sand };

            // Nothing is set, so all grain sizes are derived: D50 0.00013, D15 = D50 / 1.4, and
            // D90 = 1.2 × D50 = 0.000156.
            var results = sand.Validation(26).ToList();

            Assert.Equal(0.00013, sand.D50, 10);
            Assert.Equal(0.00013 / 1.4, sand.D15, 10);
            Assert.Equal(0.000156, sand.D90, 10);
            Assert.Equal(4, Texts(results, ValidationResultType.Information).Length);
            Assert.Contains("Porositeit is voor deze laag niet van toepassing.", Texts(results, ValidationResultType.Information));
            Assert.Empty(Texts(results, ValidationResultType.Error));
        }

        [Fact]
        public void SoilLayerErrors()
        {
            var filter = new RevetmentSoilData { LayerTypes = LayerTypes.UpperFilterLayer, SubSoilType = SubSoilType.BrokenGravel };
            filter.SetD15(0.01);
            // A first filter with a D15 but no thickness gives exactly one error, for the missing
            // thickness.
            Assert.Single(Texts(filter.Validation(26), ValidationResultType.Error), text => text.StartsWith("De dikte van de eerste filterlaag ontbreekt"));

            var absentSecondFilter = new RevetmentSoilData { LayerTypes = LayerTypes.SecondFilterLayer, SubSoilType = SubSoilType.BrokenGravel };
            // A thickness of 0 makes the second filter count as absent, so it gives no error under
            // either argument tried.
            absentSecondFilter.SetThicknessFilterLayer(0);
            Assert.Empty(Texts(absentSecondFilter.Validation(26), ValidationResultType.Error));
            Assert.Empty(Texts(absentSecondFilter.Validation(11.6), ValidationResultType.Error));

            var coarseSand = new RevetmentSoilData { LayerTypes = LayerTypes.SandLayer, SubSoilType = SubSoilType.Sand };
            // Here 0.002 is too coarse for sand and is an error, unlike the warning and correction
            // given for a fine filter.
            coarseSand.SetD15(0.002);
            Assert.Equal(new[] { string.Format("D15 van het zand ({0} m) is te groot.", 0.002) }, Texts(coarseSand.Validation(26), ValidationResultType.Error));

            var clay = new RevetmentSoilData { LayerTypes = LayerTypes.ClayLayer, SubSoilType = SubSoilType.Clay };
            // A D90 smaller than D50 gives exactly one error.
            clay.SetD50(0.0002);
            clay.SetD90(0.0001);
            Assert.Single(Texts(clay.Validation(26), ValidationResultType.Error));
        }

        [Fact]
        public void ThinGranularFilterIsThickenedWithWarning()
        {
            // The area's appender is set before the filter is added and validated, so the warning
            // from the segment's layer reaches this list.
            var segment = Model.Segment(0, 0, 6, 2);
            var area = Model.Area(Model.CrossSection(segment));
            var log = Model.CollectLog(area);
            segment.RevetmentProfile.AddLayer(Model.SoilLayer(LayerTypes.UpperFilterLayer, SubSoilType.BrokenGravel, 0.01, 0.01));

            // A 0.01 m granular filter is raised to 0.03 m, with exactly one warning logged.
            segment.RevetmentProfile.SetAndValidateFilterLayers();

            Assert.Equal(0.03, segment.GetUpperFilterLayer().ThicknessFilterLayer, 10);
            Assert.Equal(LogMessageType.Warning, log.Single().MessageType);
        }

        [Fact]
        public void GeotextileDefaultsBuildTheCombinedWarning()
        {
            // GeoMessage is static, so messages left by earlier tests are cleared first.
            GeoMessage.ClearGeoMessages();
            var geotextile = new RevetmentGeoTextileData { LayerTypes = LayerTypes.FirstGeotextielLayer };
            // A first geotextile with nothing set gets all four defaults and the combined message
            // id for the first layer.
            geotextile.Validation();

            Assert.Equal(0.01, geotextile.Discharge);
            Assert.Equal(0.1, geotextile.PressureHeadDifference);
            Assert.Equal(0.001, geotextile.Thickness);
            Assert.Equal(0.001, geotextile.O90);
            Assert.Equal("WarningGeotextile1DenVID", GeoMessage.GenerateWarning());

            var segment = Model.Segment(0, 0, 6, 2);
            var second = new RevetmentGeoTextileData();
            second.SetDischarge(0.02);
            segment.RevetmentProfile.AddLayer(new RevetmentGeoTextileLayer { LayerType = LayerTypes.SecondGeotextielLayer, GeoTextileData = second });
            // Only the discharge of the second geotextile was set, so its other values are
            // defaulted and the segment keeps the message for the second layer.
            segment.RevetmentProfile.Validation(26);

            Assert.True(segment.AreDefaultsSetGeoLayer);
            Assert.Equal("WarningGeotextile2VID", segment.DefaultsMessageGeoLayer);

            // A profile that belongs to no segment still validates without errors, and the static
            // message then reads as it does for the first layer.
            var profileWithoutSegment = new RevetmentProfile();
            profileWithoutSegment.AddLayer(new RevetmentGeoTextileLayer { LayerType = LayerTypes.FirstGeotextielLayer, GeoTextileData = new RevetmentGeoTextileData() });
            Assert.Empty(Texts(profileWithoutSegment.Validation(26), ValidationResultType.Error));
            Assert.Equal("WarningGeotextile1DenVID", GeoMessage.GenerateWarning());
        }

        [Fact]
        public void MissingSandAsphaltThicknessIsZeroWithInfo()
        {
            var asphalt = new RevetmentAsphaltData();
            var log = new List<LogMessage>();
            asphalt.LogAppender = log.Add;

            // A missing sand asphalt thickness becomes 0, with exactly one log message.
            asphalt.SetB(null);

            Assert.Equal(0, asphalt.B);
            Assert.Equal("Dikte zandasfalt ontbreekt; standaardwaarde 0 m is gebruikt.", log.Single().Description);
        }
    }
}
