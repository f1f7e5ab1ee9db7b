/*
 * Builds the small models the tests share, linking each part to its parent the way callers do, so
 * that messages raised by a segment or its layers reach the area's log. A segment gets a valid
 * cover layer linked to the "columns" scenario name that Condition registers. CollectLog hooks a
 * list onto the area so that those messages can be read back. Tests that need a fuller model add
 * layers to a segment, wrap it with CrossSection and Area, and attach the log afterwards.
 */
using System.Collections.Generic;
using Steentoets.Data;
using Steentoets.Infrastructure;
using Xunit;

// GeoMessage and ResourceManager.ResourceProvider are static, shared by the validations: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Steentoets.Data.Tests
{
    /// <summary>
    /// Builds models as a caller does: an area with one sub-area and one cross section of the given segments.
    /// </summary>
    internal static class Model
    {
        public static Area Area(RevetmentCrossSectionInfo crossSection)
        {
            var subArea = new SubArea();
            subArea.AddRevetmentCrossSectionInfo(crossSection);
            var area = new Area();
            area.Add(subArea);
            return area;
        }

        public static RevetmentCrossSectionInfo CrossSection(params RevetmentSegment[] segments)
        {
            var crossSection = new RevetmentCrossSectionInfo();
            crossSection.AddRevetmentSegments(segments);
            return crossSection;
        }

        /// <summary>
        /// The geometry runs from (yl, zl) to (yr, zr). The cover layer gets a thickness of 0.25
        /// and a relative open area of 0.1, and its scenario name is the same one that Condition
        /// registers its scenario under.
        /// </summary>
        public static RevetmentSegment Segment(double yl, double zl, double yr, double zr, string code = "26")
        {
            var segment = new RevetmentSegment { Geometry = new Geometry(yl, zl, yr, zr) };
            var coverLayer = new RevetmentCoverLayer { LayerType = LayerTypes.CoverLayer };
            coverLayer.CoverLayerData.CoverLayerMaterial = CoverLayerType.GetCoverLayerTypeByName(code);
            coverLayer.CoverLayerData.SetThicknessCoverLayer(0.25);
            coverLayer.CoverLayerData.SetRelativeOpenArea(0.1);
            coverLayer.CoverLayerData.SetHydraulicScenarioType("columns");
            segment.RevetmentProfile.AddLayer(coverLayer);
            return segment;
        }

        /// <summary>
        /// The thickness and D15 go into the soil data, while the sub-soil type is set on the
        /// layer.
        /// </summary>
        public static RevetmentSoilLayer SoilLayer(LayerTypes layerType, SubSoilType subSoilType, double thickness, double d15)
        {
            var data = new RevetmentSoilData();
            data.SetThicknessFilterLayer(thickness);
            data.SetD15(d15);
            return new RevetmentSoilLayer { LayerType = layerType, SubSoilType = subSoilType, SoilData = data };
        }

        /// <summary>
        /// A condition with a "columns" scenario of two sets: (h 0: Hs 1, Tp 4, dir 180) and (h 2: Hs 2, Tp 6, dir 200).
        /// </summary>
        public static HydraulicCondition Condition(double normativeWaterLevel)
        {
            var scenario = new HydraulicScenario2011();
            scenario.AddHydraulicSet(new HydraulicSet { WaterLevel = 0, SignificantWaveHeight = 1, PeakPeriod = 4, WaveDirection = 180 });
            scenario.AddHydraulicSet(new HydraulicSet { WaterLevel = 2, SignificantWaveHeight = 2, PeakPeriod = 6, WaveDirection = 200 });
            // The normative water level comes from the caller, but the scenario is always
            // registered as columns.
            var condition = new HydraulicCondition { NormativeWaterLevel = normativeWaterLevel };
            condition.AddHydraulicScenario("columns", scenario);
            return condition;
        }

        public static List<LogMessage> CollectLog(Area area)
        {
            // This assignment replaces any earlier appender on the area, so a test that calls it
            // after building or validating sees only later messages.
            var messages = new List<LogMessage>();
            area.LogAppender = messages.Add;
            return messages;
        }
    }
}
