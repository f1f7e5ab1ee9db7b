/*
 * Checks how cover layer codes turn into named types with classification flags and a stability
 * factor, and that WriteDefinedList writes the predefined types as a semicolon file. Lookup works
 * by numeric code or by a dotted name string. Unknown and blank input gives a type named
 * "Onbekende laag".
 */
using System.IO;
using System.Linq;
using Steentoets.Data;
using Xunit;

namespace Steentoets.Data.Tests
{
    public class CoverLayerTypeTests
    {
        [Fact]
        public void CoverLayerTypeByNameIsClassified()
        {
            var type = CoverLayerType.GetCoverLayerTypeByName("27.13");

            Assert.Equal("Basalton, overlaagd met PBA", type.Name);
            // Code() joins the three ids as 27.13, and Code2IDs() keeps only the first two as
            // 27.1.
            Assert.Equal(27.13, type.Code());
            Assert.Equal(27.1, type.Code2IDs());
            Assert.True(type.IsPBAOverlaging());
            Assert.True(type.IsCoverLayerColumn());
            Assert.True(type.IsCoverLayerNotGroutedColumn());
            Assert.True(type.IsCoverLayerSuitableForSafetyAssessment());
            // The overlaid type has a stability factor of 0.98, while the plain 27.11 below has
            // 1.0.
            Assert.Equal(0.98, type.GetStabilityFactor());
        }

        [Fact]
        public void UnknownOrUnsuitableCodesAreReported()
        {
            Assert.Equal("Onbekende laag", CoverLayerType.GetCoverLayerTypeByCode(99, 0, 0).Name);
            Assert.Equal("Onbekende laag", CoverLayerType.GetCoverLayerTypeByName(" ").Name);
            // Code 14 is not suitable for a safety assessment, and code 11 is not a column type.
            Assert.False(CoverLayerType.GetCoverLayerTypeByName("14").IsCoverLayerSuitableForSafetyAssessment());
            Assert.False(CoverLayerType.GetCoverLayerTypeByName("11").IsCoverLayerColumn());
            Assert.False(CoverLayerType.GetCoverLayerTypeByName("11.61").IsCoverLayerNotGroutedColumn());
            Assert.Equal(1.0, CoverLayerType.GetCoverLayerTypeByName("27.11").GetStabilityFactor());
        }

        [Fact]
        public void WriteDefinedListWritesHeaderAndOneLinePerType()
        {
            // A fresh temp file, removed in the finally block even when an assert fails.
            var file = Path.GetTempFileName();
            try
            {
                CoverLayerType.WriteDefinedList(file);
                var lines = File.ReadAllLines(file);

                // One header line plus one line for each predefined type.
                Assert.Equal(CoverLayerType.PreDefinedValues.Count() + 1, lines.Length);
                Assert.Equal(9, lines[0].Split(';').Length);
                Assert.Contains("26;0;0;Basalt, gezet;2900;70;DefinedValue;Columns;Columns", lines);
                // Values the type doesn't define are written as empty fields between the
                // semicolons.
                Assert.Contains("1;0;0;Asfaltbeton;;;Undefined;SandAsphalt;Blocks", lines);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
