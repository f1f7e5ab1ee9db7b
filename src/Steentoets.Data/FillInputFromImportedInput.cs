/*
 * Turns the rows read by ImportOutputFromCsv into the revetment data model: cross sections with
 * their segments and layer profiles, hydraulic conditions with scenarios and sets, area settings,
 * and per-segment result objects filled from the calculated columns. The constructor loads the
 * file once, and every other method reads from that one importer; an empty file name leaves it
 * null, so the scalar getters fall back to defaults and the Fill methods throw. Rows are grouped
 * by the Dwp_ti cross-section id: ConvertImportedDataToCrossSection scans all rows, builds the
 * header through InitializeRevetmentCrossSectionInfo and adds one segment per matching row through
 * FillSegmentFromData. Several methods move the importer's current row index as a side effect. The
 * header values read from the importer depend on that index, so it must be set before they are
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steentoets.Infrastructure;

namespace Steentoets.Data
{
    /// <summary>
    /// Class to read a csv file containing imported input data 
    /// and filling the corresponsing data structure.
    /// </summary>
    [Serializable]
    public class FillInputFromImportedInput
    {
        /// <summary>
        /// The single importer every method reads from; it stays null when the constructor got an
        /// empty file name, and that null is the state most public methods test first.
        /// </summary>
        private readonly ImportOutputFromCsv importerCSV;
        /// <summary>
        /// Analysis type handed to the importer when reading; it stays SafetyAssessment when no
        /// file is loaded, whatever the caller passed.
        /// </summary>
        private readonly AnalysisType analysisType;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="fileName">File to open</param>
        /// <param name="analysisType">the type of the analysis</param>
        public FillInputFromImportedInput(string fileName, AnalysisType analysisType)
        {
            // Both fields get their no-file defaults first, so the early return for an empty name
            // leaves the object in the empty state the getters recognise.
            importerCSV = null;
            this.analysisType = AnalysisType.SafetyAssessment;
            // Only the exact empty string counts as no file: whitespace still goes on to the
            // reader, and a null name makes this Equals call throw a NullReferenceException.
            if (fileName.Equals(""))
            {
                // Returning here skips the reader entirely. The getters then return their
                // fallbacks, and the Fill cross-section methods throw ArgumentNullException.
                return;
            }

            this.analysisType = analysisType;

            // The whole file is read here, once; later calls work from the importer's in-memory
            // Data rows and its current row index.
            importerCSV = new ImportOutputFromCsv();
            importerCSV.ReadDataFromFile(fileName, this.analysisType);
        }

        /// <summary>
        /// Method to give back corresponding area name type.
        /// </summary>
        /// <returns>Area name type.</returns>
        public AreaNameType AreaName()
        {
            // Without a loaded file there is no area to report, so the enum's None is returned
            // instead of throwing; the other getters follow the same pattern with their own
            // fallback value.
            if (importerCSV == null)
            {
                return AreaNameType.None;
            }

            return importerCSV.AreaName;
        }

        /// <summary>
        /// Method to give stormduration.
        /// </summary>
        /// <returns>The value of the stormduration.</returns>
        public double StormDuration()
        {
            if (importerCSV == null)
            {
                // CInvalid is returned as an ordinary double, so callers must compare against the
                // InvalidValues sentinel before using the storm duration.
                return InvalidValues.CInvalid;
            }

            return importerCSV.StormDuration;
        }

        /// <summary>
        /// Method to give Flow input.
        /// </summary>
        /// <returns>Flow input.</returns>
        public bool IncludeFlow()
        {
            // Short-circuit evaluation gives false when no importer exists; every boolean getter
            // in this class uses this same fallback.
            return importerCSV != null && importerCSV.IncludeFlow;
        }

        /// <summary>
        /// Method to give residual strength input.
        /// </summary>
        /// <returns>residual strength input.</returns>
        public bool IncludeResidualStrength()
        {
            return importerCSV != null && importerCSV.IncludeResidualStrength;
        }

        /// <summary>
        /// Method to give new slip method
        /// </summary>
        /// <returns>new slip method</returns>
        public bool IncludeNewSlipMethod()
        {
            return importerCSV != null && importerCSV.IncludeNewSlipMethod;
        }

        /// <summary>
        /// Method to give include wave direction
        /// </summary>
        /// <returns>Include wave direction</returns>
        public bool IncludeWaveDirectionInfluence()
        {
            return importerCSV != null && importerCSV.IncludeWaveDirectionInfluence;
        }

        /// <summary>
        /// Method to give include extra reserve
        /// </summary>
        /// <returns>Include extra reserve</returns>
        public bool IncludeExtraReserve()
        {
            return importerCSV != null && importerCSV.IncludeExtraReserve;
        }

        /// <summary>
        /// Method to give include measuring method for breuksteen
        /// </summary>
        /// <returns>Method for measuring method</returns>
        public MeasuringMethodBreuksteenType IncludeMeasuringMethodBreuksteen()
        {
            if (importerCSV == null)
            {
                // Reference is the fallback measuring method when no file is loaded, unlike the
                // numeric getters, which fall back to CInvalid.
                return MeasuringMethodBreuksteenType.Reference;
            }

            return importerCSV.IncludeMeasuringMethodBreuksteen;
        }

        /// <summary>
        /// Method to give include Delta PBA
        /// </summary>
        /// <returns>Delta PBA</returns>
        public double IncludeDeltaPBA()
        {
            if (importerCSV == null)
            {
                // This and the other PBA number getters all return CInvalid without a file, so
                // their results need the same sentinel check before use.
                return InvalidValues.CInvalid;
            }

            return importerCSV.DeltaPBA;
        }

        /// <summary>
        /// Method to give include E PBA
        /// </summary>
        /// <returns>E PBA</returns>
        public double IncludeEPBA()
        {
            if (importerCSV == null)
            {
                return InvalidValues.CInvalid;
            }

            return importerCSV.EPBA;
        }

        /// <summary>
        /// Method to give include CPBS Sand.
        /// </summary>
        /// <returns>CPBA Sand.</returns>
        public double IncludeCPBASand()
        {
            if (importerCSV == null)
            {
                return InvalidValues.CInvalid;
            }

            return importerCSV.CPBASand;
        }

        /// <summary>
        /// Method to give include CPBS Clay.
        /// </summary>
        /// <returns>CPBA Clay.</returns>
        public double IncludeCPBAClay()
        {
            if (importerCSV == null)
            {
                return InvalidValues.CInvalid;
            }

            return importerCSV.CPBAClay;
        }

        /// <summary>
        /// Method to give include CPBS filter.
        /// </summary>
        /// <returns>CPBA filter.</returns>
        public double IncludeCPBAFilter()
        {
            if (importerCSV == null)
            {
                return InvalidValues.CInvalid;
            }

            return importerCSV.CPBAFilter;
        }

        /// <summary>
        /// Method to give include QPBA
        /// </summary>
        /// <returns>QPBA</returns>
        public double IncludeQPBA()
        {
            if (importerCSV == null)
            {
                return InvalidValues.CInvalid;
            }

            return importerCSV.QPBA;
        }

        /// <summary>
        /// Method to give include Poisson factor.
        /// </summary>
        /// <returns>Poisson factor.</returns>
        public double IncludeNuPoissonPBA()
        {
            if (importerCSV == null)
            {
                return InvalidValues.CInvalid;
            }

            return importerCSV.NuPoissonPBA;
        }

        /// <summary>
        /// Method to give include Gradeing factor.
        /// </summary>
        /// <returns>Graading factor.</returns>
        public double IncludeFactorGradingPBA()
        {
            if (importerCSV == null)
            {
                return InvalidValues.CInvalid;
            }

            return importerCSV.FactorGradingPBA;
        }

        /// <summary>
        /// Method to give whether PBA's are given.
        /// </summary>
        /// <returns>If PBA's are present.</returns>
        public bool IncludeIsPBAPresent()
        {
            // False both when no file is loaded and when the importer reports no PBA data; the two
            // cases cannot be told apart from the result.
            return importerCSV != null && importerCSV.IsPBAPresent;
        }

        /// <summary>
        /// method to give rho water.
        /// </summary>
        /// <returns>RhoWater.</returns>
        public double RhoWater()
        {
            if (importerCSV == null)
            {
                return InvalidValues.CInvalid;
            }

            // Water density without a file is CInvalid, the same sentinel used by the two
            // water-level getters below.
            return importerCSV.RhoWater;
        }

        /// <summary>
        /// Method to give Average HighWaterLevel.
        /// </summary>
        /// <returns>GHW</returns>
        public double AverageHighWaterLevel()
        {
            if (importerCSV == null)
            {
                return InvalidValues.CInvalid;
            }

            return importerCSV.AverageHighWaterLevel;
        }

        /// <summary>
        /// Method to fill Average low water level.
        /// </summary>
        /// <returns>Average low water level.</returns>
        public double AverageLowWaterLevel()
        {
            if (importerCSV == null)
            {
                return InvalidValues.CInvalid;
            }

            return importerCSV.AverageLowWaterLevel;
        }

        /// <summary>
        /// Method to fill the revetment cross sections data with the first cross section in
        /// the file.
        /// </summary>
        /// <returns>Filled revetment cross section data.</returns>
        public RevetmentCrossSectionInfo FillFirstCrossSection()
        {
            if (importerCSV == null)
            {
                // Building a cross section has no sensible fallback, so a missing file becomes an
                // exception; this parameterless ArgumentNullException carries no parameter name.
                throw new ArgumentNullException();
            }

            // GetIdFirstCrossSection picks the id; the conversion then collects every row with
            // that id, wherever it appears, and throws ApplicationException if none match.
            return ConvertImportedDataToCrossSection(
                importerCSV,
                importerCSV.GetIdFirstCrossSection());
        }

        /// <summary>
        /// Method to fill revetment cross sections witch corresponds to the ID given.
        /// </summary>
        /// <remarks>
        ///     *** this method sets the index of the importer to a new value *** 
        /// </remarks>
        /// <returns>The Filled revetment cross sections.</returns>
        public RevetmentCrossSectionInfo FillCrossSectionWithId(int crossSectionId)
        {
            if (importerCSV == null)
            {
                throw new ArgumentNullException();
            }

            // Moves the importer to this id's row, a side effect callers see afterwards in
            // CurrentRowIndex; the conversion sets the index for the same id again before it reads
            // header values.
            importerCSV.SetCurrentRowIndex(crossSectionId);
            return ConvertImportedDataToCrossSection(importerCSV, crossSectionId);
        }

        /// <summary>
        /// Method to give all cross sections which are in the current data file.
        /// They are given by getting all the unique IDs.
        /// </summary>
        /// <remarks>
        ///     *** this method sets the index of the importer to a last row value of
        ///     the data read in from the csv file ***
        /// </remarks>
        /// <returns>The filled revetment cross sections.</returns>
        public IEnumerable<RevetmentCrossSectionInfo> FillAllCrossSections()
        {
            if (importerCSV == null)
            {
                // This is an iterator method, so this check, like the rest of the body, runs only
                // when enumeration starts, not when the method is called.
                throw new ArgumentNullException();
            }

            // Ids come from the Dwp_ti column with duplicates removed, so a cross section spread
            // over several rows yields one object; the query is lazy and reads Data while the loop
            // runs.
            IEnumerable<int> distinctIds = importerCSV.Data.Select(d => d.Dwp_ti).Distinct();

            foreach (int id in distinctIds)
            {
                // Each conversion scans all rows again and resets the importer's row index, so
                // after full enumeration the index belongs to the last id produced. With 3 ids
                // over 20 rows, the conversions check 60 rows in total.
                yield return ConvertImportedDataToCrossSection(importerCSV, id);
            }
        }

        /// <summary>
        /// Method to give all segment output from the given cross section id.
        /// </summary>
        /// <param name="crossSectionId">defines the cross section.</param>
        /// <returns>Revetment segment from data.</returns>
        public IEnumerable<RevetmentSegmentResult> MapCsvDataToRevetmentSegmentResult(int crossSectionId = 0)
        {
            // A file must be loaded before this is called, because the importer is used directly
            // here. The row index is captured before the conversion below, which sets it for the
            // same id again.
            importerCSV.SetCurrentRowIndex(crossSectionId);
            // i is the first row the importer reports for this id; the loop below pairs segments
            // with rows counting up from here.
            int i = importerCSV.CurrentRowIndex;

            RevetmentCrossSectionInfo crossSection =
                ConvertImportedDataToCrossSection(importerCSV, crossSectionId);

            // A new Area holding one SubArea places the cross section in an area hierarchy, with
            // the AreaInfo taken from the first row of this id.
            Area area = new Area();
            SubArea subArea = new SubArea();
            area.Add(subArea);

            area.AreaInfo = MapCsvToAreaInfo(importerCSV.Data[i]);
            // Replaces the hydraulic condition set during initialisation with one mapped from row
            // i.
            crossSection.HydraulicCondition = MapCsvToHydraulicConditions(importerCSV.Data[i]);
            subArea.AddRevetmentCrossSectionInfo(crossSection);

            List<RevetmentSegmentResult> result = new List<RevetmentSegmentResult>();

            // Segment k is paired with row i + k. This lines up only when all rows of the id are
            // consecutive, because ConvertImportedDataToCrossSection gathered them in file order
            // wherever they were. For id 7 starting at row 3 with two segments, rows 3 and 4 are
            // used.
            foreach (RevetmentSegment segment in crossSection.RevetmentSegments)
            {
                ImportOutputFromCsv.ImportOutputFromCsvData data = importerCSV.Data[i];
                RevetmentSegmentResult segmentResult =
                    FillCsvSegmentOutputFromData(segment, data);

                result.Add(segmentResult);
                i++;
            }

            // The list is built eagerly, so all index changes and any exceptions happen during
            // this call, not during later enumeration.
            return result;
        }

        /// <summary>
        /// Method to get hydraulic conditions from the current imported data structure.
        /// </summary>
        /// <param name="crossSectionId">The cross section line.</param>
        /// <returns>Filled hydraulic condition object.</returns>
        public HydraulicCondition GetHydraulicConditions(int crossSectionId = 0)
        {
            if (importerCSV == null)
            {
                // Returns null rather than throwing, so callers must handle a null hydraulic
                // condition both here and for a negative id.
                return null;
            }

            // Check if specified id is within bounds.
            if (crossSectionId < 0)
            {
                return null;
            }

            // Moves the importer's current row as a side effect; a row index of -1 afterwards is
            // treated as no row for this id and gives null.
            importerCSV.SetCurrentRowIndex(crossSectionId);
            int i = importerCSV.CurrentRowIndex;

            return i != -1 ?
                MapCsvToHydraulicConditions(importerCSV.Data[i]) : null;
        }

        /// <summary>
        /// Map the current imported area input to the given area info.
        /// </summary>
        /// <param name="data">Area Info</param>
        public AreaInfo MapCsvToAreaInfo(ImportOutputFromCsv.ImportOutputFromCsvData data)
        {
            // A null row yields a null AreaInfo, which MapCsvDataToRevetmentSegmentResult assigns
            // to the area unchanged.
            if (data == null)
            {
                return null;
            }

            // Only the water density, the residual strength, flow and new slip method switches,
            // the area name and the storm duration are copied from the row; other AreaInfo
            // settings are not touched here.
            AreaInfo areaInfo = new AreaInfo();
            areaInfo.SetDensityWater(data.rho_water_i);
            areaInfo.SetIncludeResidualStrength(
                data.reststerkte_i);

            areaInfo.SetIncludeFlowValidation(
                data.stroming_i);

            areaInfo.SetIncludeNewSlipMethod(
                data.afschuif_geavanceerd_i);

            areaInfo.SetAreaName(data.gebied_i);
            areaInfo.SetStormDuration(data.stormduur_i);
            return areaInfo;
        }

        /// <summary>
        /// Method to map hydraulic conditions from the current imported data structure
        /// to the given hydraulic condition.
        /// </summary>
        /// <returns>Filled hydraulic condition.</returns>
        /// <param name="data">Hydraulic condition.</param>
        private HydraulicCondition MapCsvToHydraulicConditions(
            ImportOutputFromCsv.ImportOutputFromCsvData data)
        {
            if (data == null)
            {
                return null;
            }

            // The water levels, flow velocity, normative level and lake level are copied straight
            // from the row; the scenarios follow.
            HydraulicCondition hydraulics = new HydraulicCondition();

            hydraulics.AverageHighWaterLevel = data.GHW_i;
            hydraulics.AverageLowWaterLevel = data.GLW_i;
            hydraulics.FlowVelocity = data.u_stroom_i;
            hydraulics.NormativeWaterLevel = data.H_toets_t;
            hydraulics.LakeLevel = data.h_MP_i;

            // Copy data of each hydraulic scenario.
            int amountDifferentHydraulicScenarios = data.HydraulicData.Count;
            // Keys are visited by position with ElementAt, which walks the key collection from its
            // start on each call. Each key becomes the scenario's name in the result, and the
            // dictionary's key order sets the order in which scenarios are added.
            Dictionary<string, ImportOutputFromCsv.WaterLevels>.KeyCollection keysHydraulicScenarios =
                data.HydraulicData.Keys;

            for (int i = 0; i < amountDifferentHydraulicScenarios; i++)
            {
                string key = keysHydraulicScenarios.ElementAt(i);
                ImportOutputFromCsv.WaterLevels waterLevels = data.HydraulicData[key];

                HydraulicScenario2011 hydraulicScenario = new HydraulicScenario2011();

                hydraulics.AddHydraulicScenario(key, hydraulicScenario);

                // A scenario whose Levels list is empty is still added, just without any sets.
                int amountHydraulicSets = waterLevels.Levels.Count;
                for (int j = 0; j < amountHydraulicSets; j++)
                {
                    // Each water-level entry becomes one set. The wave-direction influence flag
                    // belongs to the whole row, so every set in every scenario gets the same
                    // golfcondities_i value.
                    HydraulicSet hydraulicSet = new HydraulicSet
                        {
                            InfluenceWaveDirection = data.golfcondities_i,
                            MinimumSignificantWaveHeight = waterLevels.Levels[j].Hsmin,
                            PeakPeriod = waterLevels.Levels[j].Tp,
                            SignificantWaveHeight = waterLevels.Levels[j].Hs,
                            WaterLevel = waterLevels.Levels[j].h,
                            WaveDirection = waterLevels.Levels[j].beta
                        };

                    hydraulicScenario.AddHydraulicSet(hydraulicSet);
                }
            }

            return hydraulics;
        }

        /// <summary>
        /// Method to convert import data to a cross section.
        /// </summary>
        /// <param name="crossSectionId">Indicates a specific cross section in the csv importer.</param>
        /// <returns>RevetmentCrossSectionInfo object</returns>
        private RevetmentCrossSectionInfo ConvertImportedDataToCrossSection(
            ImportOutputFromCsv importer,
            int crossSectionId)
        {
            // Ensures only the first matching row triggers header initialisation.
            bool isCrossSectionInitiated = false;
            List<ImportOutputFromCsv.ImportOutputFromCsvData> data = importer.Data;
            RevetmentCrossSectionInfo revetmentCrossSection = null;

            // All rows are scanned, not just one consecutive run, so matching rows anywhere in the
            // file become segments in file order.
            foreach (ImportOutputFromCsv.ImportOutputFromCsvData d in data)
            {
                if (d.Dwp_ti == crossSectionId)
                {
                    if (!isCrossSectionInitiated)
                    {
                        // Points the importer at this id before the header is built, because
                        // InitializeRevetmentCrossSectionInfo takes its values from the importer's
                        // current-row properties rather than from row d.
                        importer.SetCurrentRowIndex(crossSectionId);

                        revetmentCrossSection =
                            InitializeRevetmentCrossSectionInfo(importer, crossSectionId);

                        isCrossSectionInitiated = true;
                    }

                    // Every matching row becomes a segment, including the one that triggered
                    // initialisation, so a cross section with n rows gets n segments.
                    RevetmentSegment segment = FillSegmentFromData(d);
                    revetmentCrossSection.AddRevetmentSegment(segment);
                }
            }

            // No matching row leaves the header null, and an empty segment list is treated the
            // same way. Both raise an ApplicationException whose resource message is formatted
            // with the id. On success, the importer index is left on this id's row.
            if (revetmentCrossSection == null || revetmentCrossSection.RevetmentSegments.FirstOrDefault() == null)
            {
                throw new ApplicationException(string.Format(
                    ResourceManager.GetResourceString("FillInputNoSegmentsFoundId"), crossSectionId));
            }

            return revetmentCrossSection;
        }

        /// <summary>
        /// Method to initialize RevetmentCrossSectionInfo from file with
        /// importer based on the current cross section Id.
        /// </summary>
        /// <returns>RevetmentCrossSectionInfo.</returns>
        private RevetmentCrossSectionInfo InitializeRevetmentCrossSectionInfo(
            ImportOutputFromCsv importer,
            int crossSectionId)
        {
            RevetmentCrossSectionInfo result = new RevetmentCrossSectionInfo();
            // Sets the index again so this method does not depend on its caller; each importer
            // property read below describes the current row only.
            importer.SetCurrentRowIndex(crossSectionId);

            result.SetName(importer.DijkvakName);
            // The GetProper helpers turn sentinel invalid values into null. The three boolean
            // settings below are passed through as read.
            result.SetCrossSectionNumber(GetProperIntValue(importer.DwarsprofielNummer));
            result.SetBetaDikeNormal(GetProperDoubleValue(importer.BetaDijkNormaal));
            result.SetLevelToeDike(GetProperDoubleValue(importer.Zbodem));
            result.SetOffsetBegin(GetProperDoubleValue(importer.OffsetBegin));
            result.SetOffsetEnd(GetProperDoubleValue(importer.OffsetEnd));
            result.SetSlopeForShore(GetProperDoubleValue(importer.TanaBodem));
            result.SetIsWidthDikeLarger150(
                importer.BreedteKering);

            result.SetApplyAboveNormativeWaterLevelCriteria(
                importer.HoogToetsPeil);

            result.SetApplyLowerPeriodCriteria(importer.VerkleinenPeriode);
            // GetHydraulicConditions sets the importer index for this same id once more and
            // returns null if no row is found.
            result.HydraulicCondition = GetHydraulicConditions(crossSectionId);
            return result;
        }

        /// <summary>
        /// Method to get double value if it is not the invalid value,
        /// nullable otherwise.
        /// </summary>
        /// <returns>The proper double value.</returns>
        /// <param name="value">Parsed double value.</param>
        private double? GetProperDoubleValue(double value)
        {
            // Turns the importer's invalid-double sentinel into null. Callers that divide the
            // result, as in GetProperDoubleValue(x) / 1000, rely on lifted nullable arithmetic:
            // null / 1000 stays null, while 12 becomes 0.012.
            if (InvalidValues.IsInvalidDoubleValue(value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Method to get integer value if it is not the invalid value,
        /// nullable otherwise.
        /// </summary>
        /// <returns>The proper integer value.</returns>
        /// <param name="value">Parsed integer value.</param>
        private int? GetProperIntValue(int value)
        {
            // Only the exact CInvalidInt sentinel becomes null; every other integer, including
            // zero and negative values, passes through.
            if (value == InvalidValues.CInvalidInt)
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Method to fill calculated output to the given revetment segment from csv file.
        /// </summary>
        /// <returns>Revetment segment with filled with csv result data.</returns>
        private RevetmentSegmentResult FillCsvSegmentOutputFromData(
            RevetmentSegment segment, ImportOutputFromCsv.ImportOutputFromCsvData data)
        {
            // Wraps the segment already built from the input columns and adds the calculated
            // values of the row. Some assignments below also write back onto the segment, its
            // cover layer and its parent cross section.
            RevetmentSegmentResult segmentOutput = new RevetmentSegmentResult(segment);

            // hMWS is assigned again from H_MWS_t near the end, and that later value is the one
            // returned. The same holds for t_belast, FinalJudgement and the segment's
            // BlockRevetmentType, so reordering these lines changes the result.
            segmentOutput.hMWS = data.H_dMWS_t;
            segmentOutput.Hs = data.Hs_t;
            segmentOutput.Tp = data.Tp_t;
            segmentOutput.Beta = data.Beta_t;
            segmentOutput.t_belast = data.T_copybelast_t;
            segmentOutput.ScoreSlipCircleFailure = data.Score_afschuif_t;
            segmentOutput.ThicknessClaySurplus = data.Bklei_o_t;
            segmentOutput.ScoreFilter = data.Score_filter_t;
            segmentOutput.ScoreWashout = data.Score_uitspoel_t;
            segmentOutput.CBerm = data.Cberm_t;
            segmentOutput.HsOverDeltaD = data.C_berm_Hs_over_DeltaD_t;
            segmentOutput.Ksi = data.Ksi_t;
            segmentOutput.F = data.F_t;
            segmentOutput.RevetmentSegment.BlockRevetmentType = data.Type_eenvoudig_t;
            segmentOutput.f_g_t_eenvoudig = data.G_t_eenvoudig_t;
            segmentOutput.f_t_o_eenvoudig = data.T_o_eenvoudig_t;
            segmentOutput.ScoreCoverLayer = data.Score_toplaag_t;
            segmentOutput.ScoreFlow = data.Score_stroming_t;
            segmentOutput.DOver = data.D_over_t;
            segmentOutput.ScoreTransitionStructure = data.Score_overgang_t;
            segmentOutput.TimeResidualStrengthFilter = data.T_restf_t;
            segmentOutput.TimeResidualStrengthClay = data.T_restk_t;
            segmentOutput.ScoreResidualStrength = data.Score_reststerkte_t;
            segmentOutput.FinalScore = data.Eindscore_t;
            segmentOutput.VerschilScoreBeheerder = data.Verschil_t;
            segmentOutput.FinalJudgement = data.Eindoordeel_steentoets_t;

            // Input
            segmentOutput.RevetmentSegment.ParentCrossSectionInfo.SetSlopeForShore(data.Tana_bodem_t);
            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData
                .SetIsBlockInteractionGood(data.Geklemd_t);

            // Segment type and block revetment type are overwritten from the _t columns of the
            // row, replacing what the segment held before this call.
            segmentOutput.RevetmentSegment.SegmentType = data.Segmenttype_t;
            // Crest height and width, like the shore slope above, are stored on the parent cross
            // section. When several segments share that parent, each segment's row overwrites the
            // previous values and the last one stays.
            segmentOutput.RevetmentSegment.ParentCrossSectionInfo.CrestHeight = data.Hkr_t;
            segmentOutput.RevetmentSegment.ParentCrossSectionInfo.CrestWidth = data.Bkruin_t;
            segmentOutput.d_top_rek = data.D_top_rek_t;
            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData
                .SetWidthJointsPerpendicularWaterLine(data.Ss_t);

            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData
                .SetWidthJointsParallelWaterLine(data.Sl_t);

            // Block density is written both to the cover layer and to the result's own rho field.
            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.SetDensityBlock(data.Rho_t);
            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.SetRelativeOpenArea(data.Omega_t, 1);
            segmentOutput.rho = data.Rho_t;

            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData
                .SetD15JointFilling(data.D15inwas_t);

            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.GroutedType = data.Ingegoten_t;
            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.SetOpening(data.Opening_t);
            segmentOutput.RevetmentSegment.BlockRevetmentType = data.Typesteenzetting_t;

            // Filters
            if (data.IsUpperFilterLayerPresent)
            {
                // Filter, clay and sand values are written only when the row's flag says the layer
                // exists. FillSegmentFromData adds these layers under the same flags, so the
                // getters find a layer when the segment and the data come from the same row.
                segmentOutput.RevetmentSegment.GetUpperFilterLayer().SoilData.SetThicknessFilterLayer(data.B1_t);
                segmentOutput.RevetmentSegment.GetUpperFilterLayer().SoilData.SetD50(data.D50f1_t);
                segmentOutput.RevetmentSegment.GetUpperFilterLayer().SoilData.SetPorosity(data.Nf1_t);
                segmentOutput.RevetmentSegment.GetUpperFilterLayer().SoilData.Af = data.Af1_t;
                segmentOutput.RevetmentSegment.GetUpperFilterLayer().SoilData.Bf = data.Bf1_t;
                segmentOutput.RevetmentSegment.GetUpperFilterLayer().SoilData.Kf = data.Kf1_t;
            }

            if (data.IsSecondFilterLayerPresent)
            {
                segmentOutput.RevetmentSegment.GetSecondFilterLayer().SoilData.SetD50(data.D50f2_t);
                segmentOutput.RevetmentSegment.GetSecondFilterLayer().SoilData.SetPorosity(data.Nf2_t);
                segmentOutput.RevetmentSegment.GetSecondFilterLayer().SoilData.Af = data.Af2_t;
                segmentOutput.RevetmentSegment.GetSecondFilterLayer().SoilData.Bf = data.Bf2_t;
                segmentOutput.RevetmentSegment.GetSecondFilterLayer().SoilData.Kf = data.Kf2_t;
            }

            // Klei laag
            if (data.IsClayLayerPresent)
            {
                segmentOutput
                    .RevetmentSegment.GetClayLayer().SoilData.SetClayQuality(data.Kleikwaliteit_t);
            }

            // Zand laag
            if (data.IsSandLayerPresent)
            {
                segmentOutput.RevetmentSegment.GetSandLayer().SoilData.SetD15(data.D15zand_t);
                segmentOutput.RevetmentSegment.GetSandLayer().SoilData.SetD50(data.D50zand_t);
                segmentOutput.RevetmentSegment.GetSandLayer().SoilData.SetD90(data.D90zand_t);
            }

            // Afschuiving
            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.KTopStoot = data.Ktop_stoot_t;
            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.KTopStootTo = data.Ktop_stoot_to_t;

            // Uittredend grondwater
            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.KTopLangs = data.Ktop_langs_t;
            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.KTopLangsTo = data.Ktop_langs_to_t;

            // GetHole(0) to GetHole(2) rely on the three holes that FillSegmentFromData adds when
            // IsHolesPresent is set.
            if (data.IsHolesPresent)
            {
                // gat 1
                Hole firstHole =
                    segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.GetHole(0);

                firstHole.KTopGat = data.Ktop_gat1_t;
                firstHole.KTopGatTo = data.Ktop_gat1_to_t;

                // Gat2
                Hole secondHole =
                    segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.GetHole(1);

                secondHole.KTopGat = data.Ktop_gat2_t;
                secondHole.KTopGatTo = data.Ktop_gat2_to_t;

                // Gat 3
                Hole thirdHole =
                    segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.GetHole(2);

                thirdHole.KTopGat = data.Ktop_gat3_t;
                thirdHole.KTopGatTo = data.Ktop_gat3_to_t;
            }

            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.KTop = data.Ktop_t;
            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.KTopTo = data.Ktop_to_t;
            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.LeakageLength = data.Labda_t;
            segmentOutput.RevetmentSegment.GetCoverLayer().CoverLayerData.LeakageLengthEnlargedCoverLayerThickness =
                data.Labda_to_t;

            segmentOutput.RevetmentSegment.dbRunup = data.Db_t;
            segmentOutput.RevetmentSegment.BBermRunup = data.Bberm_t;
            segmentOutput.RevetmentSegment.LBermRunup = data.LBerm_t;
            segmentOutput.RevetmentSegment.ksi_op_toets = data.Ksi_op_toets_t;
            segmentOutput.RevetmentSegment.TanaRunup = data.Tana_oploop_t;
            segmentOutput.RevetmentSegment.RunupZTwoProcent = data.Oploop_t;
            // Replaces the cross-section type that FillSegmentFromData set from
            // CrossSectionUserSpecificed with Constructie_t.
            segmentOutput.RevetmentSegment.SetCrossSectionType(data.Constructie_t);

            segmentOutput.RevetmentSegment.SignificantWaveHeightAtNormativeLevel = data.Hs_toets_t;
            segmentOutput.RevetmentSegment.PeakPeriodAtNormativeLevel = data.Tp_toets_t;
            segmentOutput.TangentSlopeAngleFictitious = data.Tana_fict_t;
            segmentOutput.Fbeta = data.F_beta_t;
            segmentOutput.Bberm_tot = data.Bberm_tot_t;
            segmentOutput.x_s_hoog = data.X_s_hoog_t;
            segmentOutput.phi_min = data.Fi_min_t;
            segmentOutput.tan_theta_f = data.Tan_thetaf_t;
            segmentOutput.C_bovenbeloop = data.C_bovenbeloop_t;
            segmentOutput.C_onv = data.C_onv_t;
            segmentOutput.t_belast = data.T_belast_t;
            segmentOutput.f_b = data.F_b_t;
            segmentOutput.f_sklap = data.F_sklap_t;
            segmentOutput.f_sfront = data.F_sfront_t;

            segmentOutput.GolfklapI = new GolfKlapIData
                {
                    x_fimax = data.X_fimax_t,
                    fi_k = data.Fi_k_t,
                    B_klap50p = data.B_klap_t,
                    Fi_wmax_K1Z = data.Fi_wmax_K1Z_t,
                    Fi_wmax_K1L = data.Fi_wmax_K1L_t
                };

            segmentOutput.HoogStijghoogteFront = new HoogStijghoogteFrontData
                {
                    Fi_b2p = data.Fi_b2p_hoog_t,
                    Fi_wmax_HF = data.Fi_wmax_HF_t
                };

            // Fi_min_t feeds both phi_min above and fi_min in this steep-front group.
            segmentOutput.SteilStijghoogteFront = new SteilStijghoogteFrontData
                {
                    Fi_b2p = data.Fi_b2p_steil_t,
                    tan_thetaf = data.Tan_teta_f_t,
                    fi_min = data.Fi_min_t,
                    x_s = data.X_s_t,
                    Fi_wmax_SF = data.Fi_wmax_SF_t
                };

            segmentOutput.GolfKapII = new GolfKlapIIData { Fi_wmax_K2 = data.Fi_wmax_K2_t };
            segmentOutput.f_gtm = data.F_gtm_t;
            segmentOutput.f_gtlos = data.F_gtlos_t;
            segmentOutput.f_havendam = data.F_havendam_t;
            segmentOutput.hMWS = data.H_MWS_t;
            segmentOutput.i_neer = data.I_neer_t;
            segmentOutput.i_op = data.I_op_t;
            segmentOutput.ScoreFilterEenvoudig = data.Score_filter_eenv_t;
            segmentOutput.TimeToFailure = data.t_bezwijk;
            segmentOutput.SopIterate = data.Sop_iterate_t;
            segmentOutput.FinalJudgement = data.Eindoordeel_steentoets_t;
            return segmentOutput;
        }

        /// <summary>
        /// Method to fill a revetment segment with DataRow.
        /// </summary>
        /// <returns>Revetment segment with filled data.</returns>
        /// <param name="data">Data to fill.</param>
        private RevetmentSegment FillSegmentFromData(ImportOutputFromCsv.ImportOutputFromCsvData data)
        {
            // Builds one segment from one row: identifiers, geometry and import messages first,
            // then a layer profile from the cover layer downwards, then the transition, experience
            // and manager-judgement fields.
            RevetmentSegment segment = new RevetmentSegment();

            // The area, construction-year and damage-year numbers become null when the column
            // holds the invalid-int sentinel.
            segment.SetVlakNummer(GetProperIntValue(data.Vlak_ti));
            segment.SetAanlegJaar(GetProperIntValue(data.Aanlegjaar_ti));
            segment.SetSchadeJaar(GetProperIntValue(data.Schadejaar_ti));
            // Geometry is built from Yl_t, Zl_t, Yr_t and Zr_t as read, with no sentinel check.
            segment.Geometry = new Geometry(data.Yl_t, data.Zl_t, data.Yr_t, data.Zr_t);
            segment.SetCrossSectionType(data.CrossSectionUserSpecificed);
            segment.SetConfigurationStructure(data.Dijkopbouw_ti);
            segment.SetDataImportMessages(data.ImportMessages);
            // The profile is created with a reference to the segment but is attached to it only at
            // the end, after all layers are added.
            RevetmentProfile revetmentProfile = new RevetmentProfile(segment);

            // Fill top layer.
            RevetmentCoverLayer revetmentCoverLayer = new RevetmentCoverLayer();
            // The cover layer is always the first layer in the profile, whatever the
            // optional-layer flags say.
            revetmentCoverLayer.LayerType = LayerTypes.CoverLayer;
            revetmentCoverLayer.CoverLayerData = new RevetmentCoverLayerData();

            revetmentCoverLayer.CoverLayerData.CoverLayerMaterial =
                data.Ttoplaagtype_ti;

            revetmentCoverLayer.CoverLayerData.SetThicknessCoverLayer(
                GetProperDoubleValue(data.D_ti));

            revetmentCoverLayer.CoverLayerData.SetBlockWidth(
                GetProperDoubleValue(data.Bblok_ti));

            revetmentCoverLayer.CoverLayerData.SetBlockLength(
                GetProperDoubleValue(data.Lblok_ti));

            // Breedte voegen loodrecht op de waterlijn milimeters
            revetmentCoverLayer.CoverLayerData.SetWidthJointsPerpendicularWaterLine(
                GetProperDoubleValue(data.Ss_ti) / 1000);

            // Breedte voegen evenwijdig aan de waterlijn milimeters
            revetmentCoverLayer.CoverLayerData.SetWidthJointsParallelWaterLine(
                GetProperDoubleValue(data.Sl_ti) / 1000);

            revetmentCoverLayer.CoverLayerData.SetRelativeOpenArea(
                GetProperDoubleValue(data.Omega_ti), 0.01);

            // default value, because type of hydraulic scenario is chosen manually.
            revetmentCoverLayer.CoverLayerData.SetHydraulicScenarioType(
                revetmentCoverLayer.CoverLayerData.GetPredefinedHydraulicScenarioKeyName());

            revetmentCoverLayer.CoverLayerData.SetSafetyFactorResidualStrength(
                data.safety_factor_residual_strength_t);

            revetmentCoverLayer.CoverLayerData.SetStabilityFactor(data.stability_factor_t);

            // gaten
            if (data.IsHolesPresent)
            {
                // gat 1
                Hole firstHole = new Hole();
                // When the flag is set, exactly three holes are added together, even if some
                // columns are invalid, and the result mapping's GetHole(0..2) depends on that
                // count. Counts go through GetProperIntValue, and sizes are divided by 10000.
                firstHole.SetGatAantal(GetProperIntValue(data.Gataantal1_ti));
                firstHole.SetGatGrootte(GetProperDoubleValue(data.Gatgrootte1_ti / 10000));
                revetmentCoverLayer.CoverLayerData.AddHole(firstHole);

                // gat 2
                Hole secondHole = new Hole();
                secondHole.SetGatAantal(GetProperIntValue(data.Gataantal2_ti));
                secondHole.SetGatGrootte(GetProperDoubleValue(data.Gatgrootte2_ti / 10000));
                revetmentCoverLayer.CoverLayerData.AddHole(secondHole);

                // gat 3
                Hole thirdHole = new Hole();
                thirdHole.SetGatAantal(GetProperIntValue(data.Gataantal3_ti));
                thirdHole.SetGatGrootte(GetProperDoubleValue(data.Gatgrootte3_ti / 10000));
                revetmentCoverLayer.CoverLayerData.AddHole(thirdHole);
            }

            // openingsbreedte millimeters
            revetmentCoverLayer.CoverLayerData.SetOpening(GetProperDoubleValue(data.Opening_ti) / 1000);

            revetmentCoverLayer.CoverLayerData.SetDensityBlock(GetProperDoubleValue(data.Rho_ti));
            revetmentCoverLayer.CoverLayerData.SetWithJointFilling(data.Ingewassen_ti);

            // Grain sizes are divided by 1000, like the joint widths and opening above: a value of
            // 2 becomes 0.002, and a missing value stays null through the division.
            revetmentCoverLayer.CoverLayerData.SetD15JointFilling(
                GetProperDoubleValue(data.D15inwas_ti) / 1000);  // mm.

            revetmentCoverLayer.CoverLayerData.SetIsBlockInteractionGood(
                data.Geklemd_ti);

            // These cover-layer values pass through the sentinel check but are not rescaled.
            revetmentCoverLayer.CoverLayerData.SetUnevenessSurfaceBreakwater(GetProperDoubleValue(data.D_oneffen_ti));
            revetmentCoverLayer.CoverLayerData.SetDepthGrouting(GetProperDoubleValue(data.D_ingieting_ti));
            revetmentCoverLayer.CoverLayerData.SetThicknessBreuksteenLayer(GetProperDoubleValue(data.b_Breuksteen_ti));
            revetmentCoverLayer.CoverLayerData.SetResultVGDMeasurement(
                GetProperDoubleValue(data.E_VGD_ti));

            revetmentCoverLayer.CoverLayerData.SetDPBA(GetProperDoubleValue(data.D_PBA_ti));
            revetmentCoverLayer.CoverLayerData.SetD15PBA(GetProperDoubleValue(data.D15_PBA_ti));

            // Optional layers are appended after the cover layer in a fixed order: geotextile 1,
            // upper filter, second filter, geotextile 2, brick layer, sand asphalt, clay, sand.
            revetmentProfile.AddLayer(revetmentCoverLayer);

            // j indexes Onderlaagtype_ti, which the first geotextile and both filter layers read.
            // j advances after each optional layer up to sand asphalt, and every increment is
            // capped at the last index, so later layers reuse the final entry instead of running
            // past the end. Any layer that reads the list needs at least one entry in it.
            int j = 0;

            // Geotextiel laag 1.
            if (data.IsGeoTextile1Present)
            {
                RevetmentGeoTextileLayer firstRevetmentGeoTextileLayer = new RevetmentGeoTextileLayer();
                firstRevetmentGeoTextileLayer.LayerType = LayerTypes.FirstGeotextielLayer;
                // The first geotextile takes its sublayer type from the list as given, with no
                // substitution.
                firstRevetmentGeoTextileLayer.SubSoilType = data.Onderlaagtype_ti[j];

                RevetmentGeoTextileData firstRevetmentGeoTextileData = new RevetmentGeoTextileData();

                firstRevetmentGeoTextileData.SetThickness(
                    GetProperDoubleValue(data.Tg_geo1_ti) / 1000);  // milimeters

                firstRevetmentGeoTextileData.SetDischarge(
                    GetProperDoubleValue(data.Q_geo1_ti) / 1000);  // milimeters

                firstRevetmentGeoTextileData.SetPressureHeadDifference(
                    GetProperDoubleValue(data.H_geo1_ti) / 1000);

                firstRevetmentGeoTextileLayer.GeoTextileData = firstRevetmentGeoTextileData;
                revetmentProfile.AddLayer(firstRevetmentGeoTextileLayer);

                if (j < data.Onderlaagtype_ti.Count - 1)
                {
                    j++;
                }
            }

            // Upper filter laag.
            if (data.IsUpperFilterLayerPresent)
            {
                RevetmentSoilLayer firstRevetmentSoilLayer = new RevetmentSoilLayer();
                firstRevetmentSoilLayer.LayerType = LayerTypes.UpperFilterLayer;
                firstRevetmentSoilLayer.SubSoilType = data.Onderlaagtype_ti[j];

                // An unknown, clay, geotextile or sand type is replaced by BrokenGravel and j is
                // stepped back, so with the capped increment this layer does not consume the
                // entry. For the list [Geotextiel, Clay]: geotextile 1 takes Geotextiel and j
                // becomes 1; the upper filter sees Clay, becomes BrokenGravel, and j goes to 0 and
                // then back to 1. A one-entry list drops j to -1, and the increment restores 0.
                if (firstRevetmentSoilLayer.SubSoilType == SubSoilType.Unkown ||
                    firstRevetmentSoilLayer.SubSoilType == SubSoilType.Clay ||
                    firstRevetmentSoilLayer.SubSoilType == SubSoilType.Geotextiel ||
                    firstRevetmentSoilLayer.SubSoilType == SubSoilType.Sand)
                {
                    firstRevetmentSoilLayer.SubSoilType = SubSoilType.BrokenGravel;
                    j--;
                }

                firstRevetmentSoilLayer.SoilData = new RevetmentSoilData();
                // Filter thickness is used as read, while D15 and D50 are divided by 1000.
                firstRevetmentSoilLayer.SoilData.SetThicknessFilterLayer(GetProperDoubleValue(data.B1_ti));
                
                firstRevetmentSoilLayer.SoilData.SetD15(
                    GetProperDoubleValue(data.D15f1_ti) / 1000);  // mm.
                
                firstRevetmentSoilLayer.SoilData.SetD50(
                    GetProperDoubleValue(data.D50f1_ti) / 1000);  // mm.

                firstRevetmentSoilLayer.SoilData.SetPorosity(
                    GetProperDoubleValue(data.Nf1_ti));

                revetmentProfile.AddLayer(firstRevetmentSoilLayer);

                if (j < data.Onderlaagtype_ti.Count - 1)
                {
                    j++;
                }
            }

            // Tweede filter laag.
            if (data.IsSecondFilterLayerPresent)
            {
                RevetmentSoilLayer secondRevetmentSoilLayer = new RevetmentSoilLayer();
                secondRevetmentSoilLayer.LayerType = LayerTypes.SecondFilterLayer;
                secondRevetmentSoilLayer.SubSoilType = data.Onderlaagtype_ti[j];

                // Same substitution as for the upper filter, with the same net effect on j: a
                // replaced type leaves the entry for the next layer.
                if (secondRevetmentSoilLayer.SubSoilType == SubSoilType.Unkown ||
                    secondRevetmentSoilLayer.SubSoilType == SubSoilType.Clay ||
                    secondRevetmentSoilLayer.SubSoilType == SubSoilType.Geotextiel ||
                    secondRevetmentSoilLayer.SubSoilType == SubSoilType.Sand)
                {
                    secondRevetmentSoilLayer.SubSoilType = SubSoilType.BrokenGravel;
                    j--;
                }

                secondRevetmentSoilLayer.SoilData = new RevetmentSoilData();
                secondRevetmentSoilLayer.SoilData.SetThicknessFilterLayer(
                    GetProperDoubleValue(data.B2_ti));

                secondRevetmentSoilLayer.SoilData.SetD15(
                    GetProperDoubleValue(data.D15f2_ti) / 1000);  // mm

                secondRevetmentSoilLayer.SoilData.SetD50(
                    GetProperDoubleValue(data.D50f2_ti) / 1000);  // mm.

                secondRevetmentSoilLayer.SoilData.SetPorosity(
                    GetProperDoubleValue(data.Nf2_ti));

                revetmentProfile.AddLayer(secondRevetmentSoilLayer);

                if (j < data.Onderlaagtype_ti.Count - 1)
                {
                    j++;
                }
            }

            // Geotextiel laag 2
            if (data.IsGeoTextile2Present)
            {
                RevetmentGeoTextileLayer secondRevetmentGeoTextileLayer = new RevetmentGeoTextileLayer();
                secondRevetmentGeoTextileLayer.LayerType = LayerTypes.SecondGeotextielLayer;
                // The second geotextile always gets the Geotextiel type and does not read the
                // list, but still advances j.
                secondRevetmentGeoTextileLayer.SubSoilType = SubSoilType.Geotextiel;

                RevetmentGeoTextileData secondRevetmentGeoTextileData = new RevetmentGeoTextileData();
                secondRevetmentGeoTextileData.SetO90(
                    GetProperDoubleValue(data.O90_geo2_ti) / 1000);  // milimeter.

                secondRevetmentGeoTextileData.SetThickness(
                    GetProperDoubleValue(data.Tg_geo2_ti) / 1000);  // milimeter.

                secondRevetmentGeoTextileData.SetDischarge(
                    GetProperDoubleValue(data.Q_geo2_ti) / 1000);  // milimeter.

                secondRevetmentGeoTextileData.SetPressureHeadDifference(
                    GetProperDoubleValue(data.H_geo2_ti) / 1000);

                secondRevetmentGeoTextileLayer.GeoTextileData = secondRevetmentGeoTextileData;
                revetmentProfile.AddLayer(secondRevetmentGeoTextileLayer);

                if (j < data.Onderlaagtype_ti.Count - 1)
                {
                    j++;
                }
            }

            // Vlijlaag
            if (data.IsGeoTextileVlijlaagPresent)
            {
                RevetmentGeoTextileLayer brickLayer = new RevetmentGeoTextileLayer();
                brickLayer.LayerType = LayerTypes.BrickLayer;
                brickLayer.SubSoilType = SubSoilType.BrickLayer;

                RevetmentGeoTextileData brickLayerData = new RevetmentGeoTextileData();
                // The brick layer carries no measured properties: all four geotextile values are
                // explicitly null.
                brickLayerData.SetO90(null);
                brickLayerData.SetThickness(null);
                brickLayerData.SetDischarge(null);
                brickLayerData.SetPressureHeadDifference(null);
                brickLayer.GeoTextileData = brickLayerData;

                revetmentProfile.AddLayer(brickLayer);

                if (j < data.Onderlaagtype_ti.Count - 1)
                {
                    j++;
                }
            }
            
            // Zand asfalt.
            if (data.IsAsphaltPresent)
            {
                RevetmentAsphaltLayer revetmentAsphaltLayer = new RevetmentAsphaltLayer();
                revetmentAsphaltLayer.LayerType = LayerTypes.SandAsphaltLayer;
                revetmentAsphaltLayer.SubSoilType = SubSoilType.SandAsphalt;
                revetmentAsphaltLayer.AsphaltData = new RevetmentAsphaltData();
                // BSandAsphalt is passed as read, without going through GetProperDoubleValue.
                revetmentAsphaltLayer.AsphaltData.SetB(data.BSandAsphalt);
                revetmentProfile.AddLayer(revetmentAsphaltLayer);

                if (j < data.Onderlaagtype_ti.Count - 1)
                {
                    j++;
                }
            }

            // Klei laag
            if (data.IsClayLayerPresent)
            {
                // Clay and sand take fixed sublayer types and come last, so j is no longer
                // advanced.
                RevetmentSoilLayer claySoilLayer = new RevetmentSoilLayer();
                claySoilLayer.LayerType = LayerTypes.ClayLayer;
                claySoilLayer.SubSoilType = SubSoilType.Clay;
                claySoilLayer.SoilData = new RevetmentSoilData();
                
                claySoilLayer.SoilData.SetThicknessClay(
                    GetProperDoubleValue(data.Bklei_ti));

                // Clay quality is passed as read; the grain sizes below are divided by 1000.
                claySoilLayer.SoilData.SetClayQuality(data.Kleikwaliteit_ti);

                claySoilLayer.SoilData.SetD50(
                    GetProperDoubleValue(data.D50klei_ti) / 1000);  // mm.

                claySoilLayer.SoilData.SetD90(
                    GetProperDoubleValue(data.D90klei_ti) / 1000);  // mm

                revetmentProfile.AddLayer(claySoilLayer);
            }

            // Zand laag
            if (data.IsSandLayerPresent)
            {
                RevetmentSoilLayer sandSoilLayer = new RevetmentSoilLayer();
                sandSoilLayer.LayerType = LayerTypes.SandLayer;
                sandSoilLayer.SubSoilType = SubSoilType.Sand;
                sandSoilLayer.SoilData = new RevetmentSoilData();
                
                sandSoilLayer.SoilData.SetD15(
                    GetProperDoubleValue(data.D15zand_ti / 1000));  // mm.

                sandSoilLayer.SoilData.SetD50(
                    GetProperDoubleValue(data.D50zand_ti / 1000));  // mm.
                    
                sandSoilLayer.SoilData.SetD90(
                    GetProperDoubleValue(data.D90zand_ti / 1000));  // mm.

                revetmentProfile.AddLayer(sandSoilLayer);
            }

            // The profile is attached only now, with all its layers in place.
            segment.RevetmentProfile = revetmentProfile;
            segment.SetTransitionStructureType(data.Overg_ti);

            Experience experience = new Experience();
            // Only the maintenance obligation is taken from the row for the experience record.
            experience.SetMaintenanceObligation(data.ervaring_zorgplicht_ti);
 
            segment.Experience = experience;
            segment.SetDikeManagerJudgement(data.Beheerder_t);
            // The manager judgement, the difference with it and the remarks are copied as read;
            // the result mapping also copies Verschil_t onto VerschilScoreBeheerder.
            segment.SetVerschilBeheerdersOordeel(data.Verschil_t);

            segment.SetToelichting(data.Opmerkingen_ti);

            return segment;
        }
    }
}
