/*
 * Checks the string and enum conversions in DataTypesConverters and the rules for which layers
 * count as present. Each assert calls a static converter directly; the last one goes through the
 * instance wrapper VbaWrapperDataTypesConverters.
 */
using System.Collections.Generic;
using Steentoets.Data;
using Xunit;

namespace Steentoets.Data.Tests
{
    public class DataTypesConvertersTests
    {
        /// <summary>
        /// Short name for the invalid value, passed where a layer parameter is unknown.
        /// </summary>
        private const double Invalid = InvalidValues.CInvalid;

        [Fact]
        public void StringsAreConvertedToEnums()
        {
            // Space-separated codes become a list in the same order, and an unknown code such as
            // "xx" becomes Unknown.
            Assert.Equal(new[] { SubSoilType.BrokenGravel, SubSoilType.Geotextiel, SubSoilType.Clay, SubSoilType.Unknown },
                DataTypesConverters.ConvertToSubSoilTypes("st ge kl xx"));
            // Capitals and a trailing space are still accepted.
            Assert.Equal(ConfigurationStructureType.PURE_SAND, DataTypesConverters.ConvertToConfigurationStructureType("GK "));
            // An empty clay quality gives S, while "?" gives UnKnown.
            Assert.Equal(ClayQualityType.S, DataTypesConverters.ConvertToClayQualityType(""));
            Assert.Equal(ClayQualityType.UnKnown, DataTypesConverters.ConvertToClayQualityType("?"));
            Assert.Equal(SubSoilType.Sand, DataTypesConverters.ConvertSubSoilTypeToString("zand"));
            Assert.Equal(TransitionStructureType.b1, DataTypesConverters.ConvertToTransitionStructureType("B1"));
            Assert.Equal(ExperienceTransitionStructureTypes.Unknown, DataTypesConverters.ConvertToExperienceTransitionStructureTypes("?"));
            Assert.Equal(ExperienceSpacerTypes.None, DataTypesConverters.ConvertToExperienceSpacerTypes("?"));
            // Spaces around the answer are ignored, and null gives None.
            Assert.Equal(YesNoQuestionMark.Yes, DataTypesConverters.ConvertStringToTypeYesNoQuestionMark(" j "));
            Assert.Equal(YesNoQuestionMark.None, DataTypesConverters.ConvertStringToTypeYesNoQuestionMark(null));
        }

        [Fact]
        public void BreakwaterAndDikeAreConvertedBothWays()
        {
            Assert.Equal(CrossSectionType.Breakwater, DataTypesConverters.ConvertToCrossSectionType("havendam"));
            // Besides "havendam", "ja" also means breakwater and "nee" means dike; an empty string
            // or null gives Unknown.
            Assert.Equal(CrossSectionType.Breakwater, DataTypesConverters.ConvertToCrossSectionType("ja"));
            Assert.Equal(CrossSectionType.Dike, DataTypesConverters.ConvertToCrossSectionType("nee"));
            Assert.Equal(CrossSectionType.Unknown, DataTypesConverters.ConvertToCrossSectionType(""));
            Assert.Equal(CrossSectionType.Unknown, DataTypesConverters.ConvertToCrossSectionType(null));
            // Converting to the enum and back gives the same text.
            Assert.Equal("havendam", DataTypesConverters.ConvertCrossSectionTypeToString(
                DataTypesConverters.ConvertToCrossSectionType("havendam")));
        }

        [Fact]
        public void EnumsAreConvertedToStrings()
        {
            Assert.Equal("kl", DataTypesConverters.ConvertConfigurationStructureTypeToString(ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT));
            Assert.Equal("?", DataTypesConverters.ConvertClayQualityTypeToString(ClayQualityType.UnKnown));
            // The list is written back as the same space-separated codes that
            // ConvertToSubSoilTypes reads.
            Assert.Equal("st ge kl", DataTypesConverters.ConvertSubSoilTypesToString(
                new List<SubSoilType> { SubSoilType.BrokenGravel, SubSoilType.Geotextiel, SubSoilType.Clay }));
            // Unknown block type is -1, and the numbered types map to their number.
            Assert.Equal(-1, DataTypesConverters.ConvertBlockRevetmentTypeToInteger(BlockRevetmentType.Unknown));
            Assert.Equal(3, DataTypesConverters.ConvertBlockRevetmentTypeToInteger(BlockRevetmentType.Three));
            Assert.Equal("voldoende", DataTypesConverters.ConvertScoreTypeToString(ScoreType.Sufficient));
        }

        [Fact]
        public void LayerPresenceFollowsListAndParameters()
        {
            var filters = new List<SubSoilType> { SubSoilType.BrokenGravel, SubSoilType.Gravel };

            // A geotextile first in the list counts as the first geotextile only with another
            // layer after it; on its own it counts only if a parameter, here 0.001, is valid.
            Assert.True(DataTypesConverters.IsGeoFirstGeoTextilePresent(new[] { SubSoilType.Geotextiel, SubSoilType.BrokenGravel }, Invalid, Invalid, Invalid));
            Assert.False(DataTypesConverters.IsGeoFirstGeoTextilePresent(new[] { SubSoilType.Geotextiel }, Invalid, Invalid, Invalid));
            Assert.True(DataTypesConverters.IsGeoFirstGeoTextilePresent(new SubSoilType[0], 0.001, Invalid, Invalid));
            // A geotextile below a filter counts as the second geotextile, but one above it
            // doesn't.
            Assert.True(DataTypesConverters.IsGeoSecondGeoTextilePresent(new[] { SubSoilType.BrokenGravel, SubSoilType.Geotextiel }));
            Assert.False(DataTypesConverters.IsGeoSecondGeoTextilePresent(new[] { SubSoilType.Geotextiel, SubSoilType.BrokenGravel }));
            // Two filters in the list mean a second filter layer; GetRange keeps just the first
            // filter, and that gives none.
            Assert.True(DataTypesConverters.IsFilterLayer2Present(filters, Invalid, Invalid, Invalid, Invalid));
            Assert.False(DataTypesConverters.IsFilterLayer2Present(filters.GetRange(0, 1), Invalid, Invalid, Invalid, Invalid));
            // An empty list still has a first filter layer when its thickness 0.2 is valid.
            Assert.True(DataTypesConverters.IsFilterLayer1Present(new List<SubSoilType>(), 0.2, Invalid, Invalid, Invalid));
            // With all three values invalid, sand presence follows the structure type alone: pure
            // sand yes, pure clay no.
            Assert.True(DataTypesConverters.IsSandLayerPresent(Invalid, Invalid, Invalid, ConfigurationStructureType.PURE_SAND));
            Assert.False(DataTypesConverters.IsSandLayerPresent(Invalid, Invalid, Invalid, ConfigurationStructureType.PURE_CLAY));
            Assert.True(new VbaWrapperDataTypesConverters().IsClayLayerPresent(
                new VbaWrapperDataTypesConverters().ConvertToSubSoilTypes("st kl")));
        }
    }
}
