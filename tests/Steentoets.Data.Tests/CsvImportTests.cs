/*
 * Writes synthetic CSV exports to temp files and reads them back through ImportOutputFromCsv and
 * FillInputFromImportedInput. Row builds one record of the safety assessment or design layout from
 * a Layout of column indices: it fills in the dike section, cross-section number, area and a fixed
 * set of hydraulic tables, then sets the given cells. Write adds a generated header, and Dispose
 * deletes every file written. The tests cover record fields, cross-section filling, hydraulic
 * tables, earlier results, bad files, and how booleans, decimals and empty cells are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Steentoets.Data;
using Xunit;

namespace Steentoets.Data.Tests
{
    /// <summary>
    /// Reads CSV exports that the tests write to temporary files, as a caller does.
    /// </summary>
    public sealed class CsvImportTests : IDisposable
    {
        /// <summary>
        /// Column indices of the two layouts (ImportOutputFromCsv.CreateValidationRecord and CreateDesignRecord).
        /// </summary>
        private sealed class Layout
        {
            /// <summary>
            /// Picks which analysis type a layout belongs to.
            /// </summary>
            public AnalysisType Type;
            /// <summary>
            /// Column count of a row and the zero-based indices of the fields the tests set or
            /// read.
            /// </summary>
            public int Columns, Code, Layers, D, Ss, Omega, Holes, B1, Bklei, Toets, Yl, Block, Runup, Area;

            /// <summary>
            /// The hydraulic block starts 27 columns after the area name. It holds three tables of
            /// 8 levels with 3 values each (72 columns), Hsmin at +72 and the 8 levels at +73 to
            /// +80. With Area 235 that is 262 + 80 = 342, the last of 343 assessment columns; for
            /// design it is 245 + 80 = 325 of 326.
            /// </summary>
            public int Hydraulics => Area + 27;
        }

        private static readonly Layout Assessment = new Layout
        {
            Type = AnalysisType.SafetyAssessment, Columns = 343, Code = 20, Layers = 21, D = 22, Ss = 25, Omega = 27, Holes = 28,
            B1 = 49, Bklei = 63, Toets = 75, Yl = 110, Block = 135, Runup = 173, Area = 235
        };

        private static readonly Layout Design = new Layout
        {
            Type = AnalysisType.Design, Columns = 326, Code = 18, Layers = 19, D = 20, Ss = 23, Omega = 25, Holes = 26,
            B1 = 45, Bklei = 59, Toets = 71, Yl = 97, Block = 122, Runup = 160, Area = 218
        };

        /// <summary>
        /// Every temp file written by Write, so Dispose can delete them.
        /// </summary>
        private readonly List<string> files = new List<string>();

        public void Dispose()
        {
            // xUnit disposes the class after each test, so each test's files are removed when it
            // ends.
            files.ForEach(File.Delete);
        }

        /// <summary>
        /// A row of cross section <paramref name="dwp"/> in dike section DV1, area waddenzee, with the hydraulic tables
        /// (table t, level i: h = i - 2, Hs = t + (i + 1) / 2, Tp = 4 + i, beta = 180 + t; Hsmin 0.1), then the given (column, text) cells.
        /// </summary>
        private static string[] Row(Layout layout, int dwp, params object[] cells)
        {
            // Every cell starts empty, so any column not set below reads as empty.
            // EmptyCellsGiveTheInvalidValues depends on this.
            var row = Enumerable.Repeat("", layout.Columns).ToArray();
            row[1] = "DV1";
            row[3] = dwp.ToString();
            row[layout.Area] = "waddenzee";
            for (int i = 0; i < 8; i++)
            {
                for (int t = 0; t < 3; t++)
                {
                    // Table t starts 24 columns after table t - 1, and level i takes three
                    // columns: Hs, Tp and direction.
                    int column = layout.Hydraulics + 24 * t + 3 * i;
                    // InvariantCulture writes a decimal point, which Dutch can then turn into a
                    // comma. For t 1 and i 7 this gives Hs 1 + 4 = 5.
                    row[column] = (t + 0.5 * (i + 1)).ToString(CultureInfo.InvariantCulture);
                    row[column + 1] = (4 + i).ToString();
                    row[column + 2] = (180 + t).ToString();
                }
                // The shared levels come out as -2 up to 5 for i from 0 to 7.
                row[layout.Hydraulics + 73 + i] = (i - 2).ToString();
            }
            row[layout.Hydraulics + 72] = "0.1";
            // The cells are pairs of an int column and a string text, and they override the
            // defaults above.
            for (int k = 0; k < cells.Length; k += 2)
            {
                row[(int)cells[k]] = (string)cells[k + 1];
            }
            return row;
        }

        private static string[] Dutch(string[] row)
        {
            // Swaps every point, the hydraulic values included, so the whole row uses the comma
            // notation.
            return row.Select(cell => cell.Replace('.', ',')).ToArray();
        }

        private string Write(params string[][] rows)
        {
            string path = Path.GetTempFileName();
            files.Add(path);
            // The header has one "c" name per column of the first row, so a shortened row also
            // gives a shortened header.
            var header = string.Join(";", Enumerable.Range(0, rows[0].Length).Select(i => "c" + i));
            File.WriteAllLines(path, new[] { header }.Concat(rows.Select(row => string.Join(";", row))));
            return path;
        }

        private static ImportOutputFromCsv Read(string path, AnalysisType type = AnalysisType.SafetyAssessment)
        {
            var importer = new ImportOutputFromCsv();
            importer.ReadDataFromFile(path, type);
            return importer;
        }

        [Theory]
        [InlineData(AnalysisType.SafetyAssessment)]
        [InlineData(AnalysisType.Design)]
        public void ReadsRecordsSettingsAndHydraulicTables(AnalysisType type)
        {
            // Picks the layout that fits the analysis type under test.
            var l = type == AnalysisType.Design ? Design : Assessment;
            var cells = new object[] { l.Code, "26", l.Layers, "st kl", l.D, "0.25", l.Ss, "4", l.Bklei, "0.5", l.Area + 1, "6",
                l.Area + 2, "1025", l.Area + 3, "j", l.Area + 23, "1.5" };
            // Two rows for cross-section 7 and one for 8, all with the same cells.
            var importer = Read(Write(Row(l, 7, cells), Row(l, 7, cells), Row(l, 8, cells)), type);

            Assert.Equal(new[] { 7, 7, 8 }, importer.Data.Select(d => d.Dwp_ti));
            var record = importer.Data[0];
            Assert.Equal("DV1", record.Dijkvak_ti);
            Assert.Equal("Basalt, gezet", record.Ttoplaagtype_ti.Name);
            Assert.Equal(new[] { SubSoilType.BrokenGravel, SubSoilType.Clay }, record.Onderlaagtype_ti);
            Assert.True(record.IsUpperFilterLayerPresent && record.IsClayLayerPresent && !record.IsGeoTextile1Present);
            Assert.Equal(0.25, record.D_ti);
            Assert.Equal(4, record.Ss_ti);

            // Asks for dwp 8 and expects index 2, the zero-based place of the third record.
            importer.SetCurrentRowIndex(8);
            Assert.Equal(2, importer.CurrentRowIndex);
            Assert.Equal(AreaNameType.Waddenzee, importer.AreaName);
            Assert.Equal(6, importer.StormDuration);
            Assert.Equal(1025, importer.RhoWater);
            Assert.True(importer.IncludeFlow);
            Assert.Equal(1.5, importer.AverageHighWaterLevel);

            var tables = importer.Data[2].HydraulicData;
            Assert.Equal(new[] { "columns", "blocks", "breuksteen" }, tables.Keys);
            // All three tables share the levels -2 to 5 written by Row.
            Assert.All(tables.Values, table => Assert.Equal(new double[] { -2, -1, 0, 1, 2, 3, 4, 5 }, table.Levels.Select(level => level.h)));
            var top = tables["blocks"].Levels[7];
            // Level 7 of "blocks", table 1, gives Hs 1 + 8 / 2 = 5, Tp 4 + 7 = 11 and direction
            // 180 + 1 = 181.
            Assert.Equal(new[] { 5.0, 11, 181, 0.1 }, new[] { top.Hs, top.Tp, top.beta, top.Hsmin });
        }

        [Fact]
        public void FillsCrossSectionsWithSegmentsLayersAndHydraulics()
        {
            var l = Assessment;
            // The first row carries the joint, open area, hole, sub-layer and hydraulic cells. The
            // second shares its cross-section 7, and the third has another cover code and
            // cross-section 8.
            string path = Write(
                Row(l, 7, l.Code, "26", l.Layers, "st kl", l.Ss, "4", l.Omega, "10", l.Bklei, "0.5", l.Holes, "j", l.Holes + 1, "50", l.Holes + 2, "2",
                    l.Yl, "0", l.Yl + 1, "1", l.Yl + 2, "3", l.Yl + 3, "2", l.Area + 2, "1020", l.Area + 3, "ja", l.Toets, "2.5"),
                Row(l, 7, l.Code, "26", l.Yl, "3", l.Yl + 1, "2", l.Yl + 2, "6", l.Yl + 3, "3"),
                Row(l, 8, l.Code, "11.5", l.Yl, "0", l.Yl + 1, "0", l.Yl + 2, "4", l.Yl + 3, "1"));
            var input = new FillInputFromImportedInput(path, AnalysisType.SafetyAssessment);

            var all = input.FillAllCrossSections().ToList();
            // The two rows of cross-section 7 become one cross-section with two segments, and the
            // row of 8 becomes another with one.
            Assert.Equal(new[] { 2, 1 }, all.Select(c => c.RevetmentSegments.Count()));
            Assert.Equal("DV1", all[0].Name);
            var segment = all[0].RevetmentSegments.First();
            Assert.Equal(3, segment.Geometry.Yr);
            var cover = segment.GetCoverLayer().CoverLayerData;
            // The imported 4 becomes 0.004 and the open area of 10 becomes 0.1.
            Assert.Equal(0.004, cover.WidthJointsPerpendicularWaterLine, 12);
            Assert.Equal(0.1, cover.RelativeOpenArea, 12);
            // Only the first of the three holes gets a size, from the hole cells set on the first
            // row.
            Assert.Equal(new[] { 0.005, 0, 0 }, cover.Holes.Select(h => h.GatGrootte));
            Assert.Equal(SubSoilType.BrokenGravel, segment.GetUpperFilterLayer().SubSoilType);
            Assert.Equal(0.5, segment.GetClayLayer().SoilData.ThicknessClay);
            Assert.Equal("columns", segment.GetHydraulicScenarioType());

            var crossSection = input.FillCrossSectionWithId(8);
            Assert.Equal(8, crossSection.CrossSectionNumber);
            // Cover code 11.5 leads to the "blocks" scenario, where the basalt code 26 above gave
            // "columns".
            Assert.Equal("blocks", crossSection.RevetmentSegments.Single().GetHydraulicScenarioType());

            var condition = input.GetHydraulicConditions(7);
            Assert.Equal(2.5, condition.NormativeWaterLevel);
            var columns = condition.GetHydraulicScenario("columns");
            Assert.Equal(8, columns.NumberHydraulicSets());
            // Level 7 of table 0 gives Hs 0 + 8 / 2 = 4, with Tp 11, direction 180 and Hsmin 0.1.
            Assert.Equal(new[] { 5.0, 4, 11, 180, 0.1 }, new[] { columns.HydraulicSets[7].WaterLevel, columns.HydraulicSets[7].SignificantWaveHeight,
                columns.HydraulicSets[7].PeakPeriod, columns.HydraulicSets[7].WaveDirection, columns.HydraulicSets[7].MinimumSignificantWaveHeight });

            // MapCsvToAreaInfo takes one raw record, here read through a separate importer.
            var areaInfo = input.MapCsvToAreaInfo(Read(path).Data[0]);
            Assert.Equal(AreaNameType.Waddenzee, areaInfo.AreaNameType);
            Assert.Equal(1020, areaInfo.DensityWater);
            Assert.True(areaInfo.IncludeFlowValidation);
        }

        [Fact]
        public void MapsEarlierResultsIntoSegmentResults()
        {
            var l = Assessment; // column 101: Eindoordeel_steentoets_t, only in this layout
            string path = Write(
                Row(l, 7, l.Code, "26", l.Runup, "3.07", 101, "voldoende", l.Block, "3"),
                Row(l, 7, l.Code, "26", l.Runup, "2.5", 101, "niet goed", l.Block, "6"));

            // Only rows of cross-section 7 are mapped, in file order.
            var results = new FillInputFromImportedInput(path, AnalysisType.SafetyAssessment).MapCsvDataToRevetmentSegmentResult(7).ToList();

            Assert.Equal(new[] { 3.07, 2.5 }, results.Select(r => r.RunupZTwoProcent));
            Assert.Equal(new[] { ScoreType.Sufficient, ScoreType.NotGood }, results.Select(r => r.FinalJudgement));
            // The corrected judgement follows the final judgement: "voldoende" becomes Stabiel and
            // "niet goed" becomes NietStabiel.
            Assert.Equal(new[] { ScoreType.Stabiel, ScoreType.NietStabiel }, results.Select(r => r.EindJudgementCorrected));
            Assert.Equal(new[] { BlockRevetmentType.Three, BlockRevetmentType.Six }, results.Select(r => r.BlockRevetmentType));
        }

        [Fact]
        public void BadFilesGiveTheirErrors()
        {
            Assert.Equal("De bestandsnaam is leeg.", Assert.Throws<ApplicationException>(() => Read("")).Message);
            Assert.Equal("Het bestand bestaat niet.", Assert.Throws<ApplicationException>(() => Read("/no/such/file.csv")).Message);

            // Skipping one cell gives a row and header of 342 columns against the 343 of the
            // assessment layout.
            string shortHeader = Write(Row(Assessment, 7).Skip(1).ToArray());
            Assert.Equal(shortHeader + " : Het aantal kolommen van het bestand past niet bij het type analyse.", Assert.Throws<ApplicationException>(() => Read(shortHeader)).Message);

            // A complete design file read as an assessment fails on its 326 columns.
            string designFile = Write(Row(Design, 7, Design.Code, "26"));
            Assert.Equal(designFile + " : Het aantal kolommen van het bestand past niet bij het type analyse.",
                Assert.Throws<ApplicationException>(() => Read(designFile, AnalysisType.SafetyAssessment)).Message);

            // The file only has cross-section 7, so asking for 9 fails.
            var input = new FillInputFromImportedInput(Write(Row(Assessment, 7)), AnalysisType.SafetyAssessment);
            Assert.Equal("Geen segmenten gevonden voor dwarsprofiel 9.", Assert.Throws<ApplicationException>(() => input.FillCrossSectionWithId(9)).Message);
        }

        [Theory]
        [InlineData("j", true)]
        [InlineData("Ja", true)]
        [InlineData("N", false)]
        [InlineData("nee", false)]
        [InlineData("", false)]
        [InlineData("True", true)]
        public void BooleanCells(string cell, bool expected)
        {
            // Area + 3 is column 238, the flow flag. "j", "Ja" and "True" read as true; "N", "nee"
            // and an empty cell read as false.
            Assert.Equal(expected, Read(Write(Row(Assessment, 7, Assessment.Area + 3, cell))).Data[0].stroming_i);
        }

        // Assessment columns: 238 stroming_i (bool), 22 D_ti (double), 20 cover-layer code, 235 area name.
        [Theory]
        [InlineData(238, "1", typeof(FormatException))]
        [InlineData(22, "0.2x", typeof(FormatException))]
        [InlineData(20, "basalt", typeof(FormatException))]
        [InlineData(235, "", typeof(ArgumentException))]
        [InlineData(235, "zuiderzee", typeof(ArgumentException))]
        public void CellsThatCannotBeReadStopTheImport(int column, string cell, Type exception)
        {
            string path = Write(Row(Assessment, 7, column, cell));

            // Record.Exception catches what Read throws so the test can compare its exact type.
            Assert.IsType(exception, Record.Exception(() => Read(path)));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DecimalCommaAndPointReadAlike(bool comma)
        {
            var row = Row(Assessment, 7, Assessment.Code, "27.13", Assessment.D, "0.25", Assessment.Ss, "1.5");
            var record = Read(Write(comma ? Dutch(row) : row)).Data[0];

            // 27.13 is split into the ids 27, 1 and 3 whether it was written with a point or a
            // comma.
            Assert.Equal(new[] { 27, 1, 3 }, new[] { record.Ttoplaagtype_ti.PrimaryID, record.Ttoplaagtype_ti.SecondaryID, record.Ttoplaagtype_ti.TertiaryID });
            Assert.Equal(new[] { 0.25, 1.5 }, new[] { record.D_ti, record.Ss_ti });
            // Hs 1.5 is level 2 of table 0, which Dutch also changed to a comma.
            Assert.Equal(1.5, record.HydraulicData["columns"].Levels[2].Hs);
        }

        [Fact]
        public void EmptyCellsGiveTheInvalidValues()
        {
            var record = Read(Write(Row(Assessment, 7))).Data[0];

            // Empty double cells become 1e30 and empty integer cells -9999, but the construction
            // year becomes 0.
            Assert.Equal(new[] { 1e30, 1e30, 1e30 }, new[] { record.X1_ti, record.D_ti, record.Oploop_t });
            Assert.Equal(new[] { -9999, -9999 }, new[] { record.Vlak_ti, record.Gataantal1_ti });
            Assert.Equal(0, record.Aanlegjaar_ti);
            Assert.Equal(0, record.Ttoplaagtype_ti.Code());
            Assert.Empty(record.Onderlaagtype_ti);
        }

        /// <summary>
        /// With block type 3 the empty sub-layer list is filled with filter and clay from the
        /// thickness cells, giving three warning ids. Without a block type the list stays empty and
        /// no messages are written.
        /// </summary>
        [Theory]
        [InlineData("3", ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT, new[] { SubSoilType.BrokenGravel, SubSoilType.Clay },
            new[] { "WarningMetKleilaagID", "WarningFilterIngevoegdID", "WarningMetKleilaagID" })]
        [InlineData("", ConfigurationStructureType.Unknown, new SubSoilType[0], new string[0])]
        public void SubLayersAreCheckedWhenTheRowHasABlockType(string blockType, ConfigurationStructureType dikeBuildUp, SubSoilType[] layers, string[] messages)
        {
            var l = Assessment;
            var record = Read(Write(Row(l, 7, l.Code, "26", l.B1, "0.2", l.Bklei, "0.5", l.Block, blockType))).Data[0];

            Assert.Equal(dikeBuildUp, record.Dijkopbouw_ti);
            Assert.Equal(layers, record.Onderlaagtype_ti);
            Assert.Equal(messages, record.ImportMessages.Select(m => m.MessageID));
        }

        /// <summary>
        /// The upper filter material comes from the list: "kl" alone gives broken gravel, "gr kl"
        /// gravel and "pu sl" brick rubble. A clay layer exists only when "kl" is in the list.
        /// </summary>
        [Theory]
        [InlineData("kl", SubSoilType.BrokenGravel)]
        [InlineData("gr kl", SubSoilType.Gravel)]
        [InlineData("pu sl", SubSoilType.BrickRubble)]
        public void TheUpperFilterTakesItsMaterialFromTheSubLayerList(string layers, SubSoilType filter)
        {
            var l = Assessment;
            // B1 and Bklei give filter and clay thicknesses, so both layers can be built from the
            // row.
            string path = Write(Row(l, 7, l.Code, "26", l.Layers, layers, l.B1, "0.2", l.Bklei, "0.5"));

            var segment = new FillInputFromImportedInput(path, AnalysisType.SafetyAssessment).FillCrossSectionWithId(7).RevetmentSegments.Single();

            Assert.Equal(filter, segment.GetUpperFilterLayer().SubSoilType);
            Assert.Equal(layers.Contains("kl"), segment.GetClayLayer() != null);
        }
    }
}
