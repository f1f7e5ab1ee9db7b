/*
 * Tests how parts of the model find, default and move one another. The cases are VBA-style setters
 * that take codes or nulls, lookup of layers by type within a segment's profile, parent links that
 * follow a part to its new owner, and a resource provider set on the area. Defaults are reported
 * through the area's log, so each test builds its segment inside an area before changing anything.
 */
using System.Linq;
using Steentoets.Data;
using Steentoets.Infrastructure;
using Xunit;

namespace Steentoets.Data.Tests
{
    public class ModelAssemblyTests
    {
        /// <summary>
        /// An empty subclass, used to check that SoilData returns an object of the derived type
        /// that was assigned.
        /// </summary>
        private class DerivedSoilData : RevetmentSoilData
        {
        }

        [Fact]
        public void MissingValuesGetDefaultsAndLogReachesTheArea()
        {
            var segment = Model.Segment(0, 0, 6, 2);
            var area = Model.Area(Model.CrossSection(segment));
            var log = Model.CollectLog(area);
            var coverLayer = segment.GetCoverLayer().CoverLayerData;

            // Each null or code below is turned into a value: block width 0.3, j to Yes, kl to
            // clay between sand core and revetment, Ontwerp to Design, and a missing lower period
            // criterion to true.
            coverLayer.SetBlockWidth(null);
            coverLayer.VBA_SetGoedGeklemd("j");
            segment.VBA_SetDijkOpbouw("kl");
            segment.SetVlakNummer(null);
            area.AreaInfo.VBA_SetAnalysisType("Ontwerp");
            segment.ParentCrossSectionInfo.SetApplyLowerPeriodCriteria(null);

            Assert.Equal(0.3, coverLayer.BlockWidth);
            Assert.Equal(YesNoQuestionMark.Yes, coverLayer.IsBlockInteractionGood);
            Assert.Equal(ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT, segment.ConfigurationStructure);
            Assert.Equal(AnalysisType.Design, area.AreaInfo.AnalysisType);
            Assert.True(segment.ParentCrossSectionInfo.ApplyLowerPeriodCriteria);
            // Only three of the six calls log, all as information; the first is about the block
            // width and the second about the missing vak number.
            Assert.Equal(new[] { LogMessageType.Info, LogMessageType.Info, LogMessageType.Info }, log.Select(m => m.MessageType));
            Assert.Equal(string.Format("Blokbreedte (B) ontbreekt; standaardwaarde {0} m is gebruikt.", 0.3), log[0].Description);
            // The message from the cover layer data names the segment as its subject.
            Assert.Same(segment, log[0].Subject);
            Assert.Equal("Vaknummer ontbreekt; standaardwaarde 0 is gebruikt.", log[1].Description);
        }

        [Fact]
        public void LayersAreFoundByTypeInTheProfile()
        {
            var segment = Model.Segment(0, 0, 6, 2);
            // The clay thickness is set on the layer rather than through the soil data, and g
            // gives a good clay quality.
            var clay = Model.SoilLayer(LayerTypes.ClayLayer, SubSoilType.Clay, 0, 0);
            clay.SoilData.VBA_SetKleiKwaliteit("g");
            clay.ThicknessClay = 0.5;
            segment.RevetmentProfile.AddLayer(Model.SoilLayer(LayerTypes.UpperFilterLayer, SubSoilType.BrokenGravel, 0.2, 0.01));
            segment.RevetmentProfile.AddLayer(new RevetmentGeoTextileLayer { LayerType = LayerTypes.SecondGeotextielLayer, SubSoilType = SubSoilType.Geotextiel, GeoTextileData = new RevetmentGeoTextileData() });
            segment.RevetmentProfile.AddLayer(clay);

            // The cover layer is left out, and the other layers come in the order they were added.
            Assert.Equal(new[] { SubSoilType.BrokenGravel, SubSoilType.Geotextiel, SubSoilType.Clay }, segment.GetSubSoilType());
            Assert.Equal(0.2, segment.GetUpperFilterLayer().ThicknessFilterLayer);
            Assert.Equal(ClayQualityType.GOOD, segment.GetClayLayer().ClayQuality);
            Assert.True(segment.IsSecondGeoTextilePresent);
            Assert.False(segment.IsFirstGeoTextilePresent);
            // Each sub-soil name is preceded by a space.
            Assert.Equal(" st ge kl", segment.GetSubSoilNames());
            Assert.Equal(LayerTypes.SecondGeotextielLayer, segment.RevetmentProfile.GetAllGeoLayersLayers().Single().LayerType);
            Assert.IsType<DerivedSoilData>(new RevetmentSoilLayer { SoilData = new DerivedSoilData() }.SoilData);
        }

        [Fact]
        public void PartsMoveToTheirNewParent()
        {
            var from = new Area();
            from.Add(new SubArea());
            from.Add(new SubArea());
            var to = new Area();

            // Adding another area's list moves every sub-area: the source ends up empty, and each
            // moved sub-area points to the new area.
            to.Add(from.SubAreas);
            Assert.Empty(from.SubAreas);
            Assert.All(to.SubAreas, subArea => Assert.Same(to, subArea.ParentArea));
            to.Remove(to.SubAreas);
            Assert.Empty(to.SubAreas);

            var first = Model.CrossSection(Model.Segment(0, 0, 6, 2), Model.Segment(6, 2, 12, 4));
            // Assigning one cross section's segment list to another moves the segments rather than
            // sharing them.
            var second = new RevetmentCrossSectionInfo { RevetmentSegments = first.RevetmentSegments };
            Assert.Empty(first.RevetmentSegments);
            Assert.Equal(2, second.RevetmentSegments.Count);
        }

        [Fact]
        public void ResourceProviderSetOnTheAreaAnswersFirst()
        {
            var area = new Area();
            var subArea = new SubArea();
            area.Add(subArea);
            var log = Model.CollectLog(area);
            // The provider answers only this id and returns null for all others.
            area.SetResourceProvider((id, culture) => id == "DefaultSubAreaNameValueIsSetID" ? "Deelgebied: {0}" : null);
            // The provider is reset in finally because the resource provider is static and shared
            // with other tests.
            try
            {
                subArea.SetSubAreaName(null);
            }
            finally
            {
                area.SetResourceProvider(null);
            }

            // The null name appears as None in the format given by the provider.
            Assert.Equal("Deelgebied: None", log.Single().Description);
            // Once the provider is cleared, an unknown id comes back as itself.
            Assert.Equal("UnknownResourceId", ResourceManager.GetResourceString("UnknownResourceId"));
        }
    }
}
