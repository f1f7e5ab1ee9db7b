/*
 * Loads a semicolon-separated result file into a list of flat per-row records, then serves values
 * from one chosen row through read-only properties. ReadDataFromFile checks the path. ReadData
 * detects the file's culture, checks the header count against the figure for the analysis type,
 * and builds one record per data row through CreateRecord. CreateRecord hands each row to the
 * assessment or the design mapper. Each mapper reads columns strictly by position through a
 * running counter, converts them with the ConvertTo helpers, collects three groups of eight
 * hydraulic levels, and derives layer-presence flags from validated layer data. FileCulture steers
 * the numeric conversions during the read, and currentRowIndex steers every value property
 * afterwards.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using Steentoets.Infrastructure;
using System.Globalization;
using System.Threading;
using LumenWorks.Framework.IO.Csv;
using Quarovan.Standard.IO;

namespace Steentoets.Data
{
    /// <summary>
    /// Holds the imported rows in data and the position of the selected row in currentRowIndex. The
    /// value properties recompute their result on each get from the row at that position, so the
    /// same property read after moving the index can give a different answer. Nothing is cached:
    /// changing CurrentRowIndex, calling SetCurrentRowIndex or replacing Data takes effect on the
    /// next property read.
    /// </summary>
    [Serializable]
    public class ImportOutputFromCsv
    {
        /// <summary>
        /// Rows in file order, one per data line. ReadData clears and refills this list. The list
        /// position, not the Dwp_ti value, is what currentRowIndex refers to.
        /// </summary>
        List<ImportOutputFromCsvData> data = new List<ImportOutputFromCsvData>();

        /// <summary>
        /// Exact header-column counts that ReadData requires before it reads any row. The mappers
        /// read columns by position, so these counts, the mappers' read sequences and the file
        /// layout have to change together.
        /// </summary>
        int expectedNumberOfHeadersAssessment = 343;
        /// <summary>
        /// A file whose header count differs from the one for its analysis type fails before any
        /// record is created. A design file read with the default SafetyAssessment type is
        /// therefore rejected rather than mis-mapped, because 326 differs from 343.
        /// </summary>
        int expectedNumberOfHeadersDesign = 326;

        /// <summary>
        /// -1 means no row is selected. The getters test for a non-negative index and return their
        /// fixed default otherwise. ReadData does not reset this field, so after a re-read the old
        /// index still applies to the new rows.
        /// </summary>
        private int currentRowIndex = -1;

        #region Properties

        /// <summary>
        /// Exposes the live list, not a copy. The setter swaps the whole list without touching
        /// currentRowIndex, so an index chosen for the old list is used as-is on the new one. The
        /// bound check in CurrentRowIndex runs only when the index itself is assigned.
        /// </summary>
        public List<ImportOutputFromCsvData> Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
            }
        }

        /// <summary>
        /// Name column of the selected row, or an empty string when no row is selected. Unlike
        /// BetaDijkNormaal and similar values, it never looks at later rows.
        /// </summary>
        public string DijkvakName
        {
            get { return GetCrossSectionName(); }
        }

        /// <summary>
        /// Number of the selected row, or InvalidValues.CInvalidInt when no row is selected.
        /// </summary>
        public int DwarsprofielNummer 
        {
            get { return GetDwarsprofielNummer(); }
        }

        /// <summary>
        /// Forward-filled value. When the selected row holds InvalidValues.CInvalid, the first
        /// later row with a real value answers instead, as traced in GetBetaDijkNormaal.
        /// </summary>
        public double BetaDijkNormaal
        {
            get { return GetBetaDijkNormaal(); }
        }

        /// <summary>
        /// Forward-filled in the same way as BetaDijkNormaal, over the bottom level column.
        /// </summary>
        public double Zbodem
        {
            get { return GetZbodem(); }
        }

        /// <summary>
        /// Taken from the selected row only, or AreaNameType.None when no row is selected. Every
        /// imported row holds a listed area, because ConvertToAreaType throws on any other text.
        /// </summary>
        public AreaNameType AreaName
        {
            get { return GetAreaName(); }
        }

        /// <summary>
        /// Forward-filled from the selected row onward; CInvalid when no row is selected or all
        /// remaining rows are empty.
        /// </summary>
        public double StormDuration
        {
            get { return GetStormDuration();  }
        }

        /// <summary>
        /// Forward-filled like StormDuration, over rho_water_i.
        /// </summary>
        public double RhoWater
        {
            get { return GetRhoWater();  }
        }

        /// <summary>
        /// The boolean options read the selected row only and give false without a selection. An
        /// empty cell was already turned into false on import, so false can mean either unset or an
        /// explicit no.
        /// </summary>
        public bool IncludeFlow
        {
            get { return GetIncludeFlow();  }
        }

        /// <summary>
        /// Gives true without a selected row, the opposite default of the other boolean options.
        /// </summary>
        public bool IncludeNewSlipMethod
        {
            get { return GetIncludeNewSlipMethod();  }
        }

        public bool IncludeResidualStrength
        {
            get { return GetIncludeResidualStrength();  }
        }

        public bool IncludeWaveDirectionInfluence
        {
            get { return GetIncludeWaveDirectionInfluence(); }
        }

        public bool IncludeExtraReserve
        {
            get { return GetIncludeExtraReserve(); }
        }

        /// <summary>
        /// Gives Reference without a selected row, the same value an empty cell produced on import.
        /// </summary>
        public MeasuringMethodBreuksteenType IncludeMeasuringMethodBreuksteen
        {
            get { return GetIncludeMeasuringMethodBreuksteen(); }
        }

        /// <summary>
        /// The PBA values are not forward-filled. An empty cell on the selected row yields CInvalid
        /// even when later rows hold a value.
        /// </summary>
        public double DeltaPBA
        {
            get { return GetDeltaPBA();  }
        }

        public double EPBA
        {
            get { return GetEPBA(); }
        }

        public double CPBASand
        {
            get { return GetCPBASand(); }
        }

        public double CPBAClay
        {
            get { return GetCPBAClay(); }
        }

        public double CPBAFilter
        {
            get { return GetCPBAFilter(); }
        }

        public double QPBA
        {
            get { return GetQPBA(); }
        }

        public double NuPoissonPBA
        {
            get { return GetNuPoissonPBA(); }
        }

        public double FactorGradingPBA
        {
            get { return GetFactorGradingPBA(); }
        }

        /// <summary>
        /// False without a selected row. With a row, it reflects the imported presence column, not
        /// the eight PBA values next to it.
        /// </summary>
        public bool IsPBAPresent
        {
            get { return GetIsPBAPresent(); }
        }

        /// <summary>
        /// Forward-filled from GHW_i, like BetaDijkNormaal.
        /// </summary>
        public double AverageHighWaterLevel
        {
            get { return GetAverageHighWaterLevel();  }
        }

        /// <summary>
        /// Forward-filled from GLW_i, like BetaDijkNormaal.
        /// </summary>
        public double AverageLowWaterLevel
        {
            get { return GetAverageLowWaterLevel();  }
        }


        /// <summary>
        /// Selected-row boolean, false without a selection.
        /// </summary>
        public bool HoogToetsPeil
        {
            get { return GetHoogToetsPeil();  }
        }

        public bool VerkleinenPeriode
        {
            get { return GetVerkleinenPeriode();  }
        }

        /// <summary>
        /// X1_ti of the selected row. An empty X1 cell also gives CInvalid, so that case cannot be
        /// told apart from having no selection.
        /// </summary>
        public double OffsetBegin
        {
            get { return GetOffsetBegin(); }
        }

        public double OffsetEnd
        {
            get { return GetOffsetEnd(); }
        }

        /// <summary>
        /// Forward-filled from Tana_bodem_ti, like BetaDijkNormaal.
        /// </summary>
        public double TanaBodem
        {
            get { return GetTanaBodem(); }
        }

        /// <summary>
        /// Unlike the other properties, this falls back to the first row when no row is selected;
        /// see GetBreedteKering.
        /// </summary>
        public YesNoQuestionMark BreedteKering
        {
            get { return GetBreedteKering();  }
        }

        /// <summary>
        /// Culture detected for the file in ReadData. ConvertToDouble, ConvertToInt and
        /// ConvertToTopLayerType parse with it, so "1,5" reads as 1.5 under a culture with a comma
        /// decimal separator. It stays set after ReadData returns, while the thread culture is
        /// restored.
        /// </summary>
        private System.Globalization.CultureInfo FileCulture { get; set; }

        /// <summary>
        /// Indicates the record that is currently being queried.
        /// </summary>
        public int CurrentRowIndex
        {
            get
            {
                return this.currentRowIndex;
            }
            set
            {
                // Only the upper bound is checked. With 3 rows, 3 throws IndexOutOfRangeException
                // while 2 and -1 pass. With an empty list Count - 1 is -1, so -1 is then the only
                // accepted value, which lets SetCurrentRowIndex clear the selection after an empty
                // import.
                if (value > this.Data.Count - 1)
                {
                    throw new IndexOutOfRangeException();
                }
                this.currentRowIndex = value;

            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Searches the rows linearly for the first whose Dwp_ti equals the given number. Example:
        /// numbers [10, 20, 20] searched for 20 select index 1, and the later duplicate is never
        /// reached. The assignment goes through the CurrentRowIndex setter, so the bound check
        /// applies to the found index as well.
        /// </summary>
        public void SetCurrentRowIndex(int dwarsprofielNummer)
        {
            for (int i = 0; i < this.data.Count; i++)
            {
                if (this.data[i].Dwp_ti == dwarsprofielNummer)
                {
                    this.CurrentRowIndex = i;
                    return;
                }
            }

            // Suppose zero records are imported, or dwarsprofielNummer can not be found
            // (should never be the case).
            this.CurrentRowIndex = -1;
        }

        /// <summary>
        /// Dwp_ti of the first row in file order, independent of the selected row. Gives
        /// InvalidValues.CInvalidInt when nothing was imported.
        /// </summary>
        public int GetIdFirstCrossSection()
        {
            if (this.data.Count > 0)
            {
                return this.data[0].Dwp_ti ;
            }
            return InvalidValues.CInvalidInt;
        }

        /// <summary>
        /// Reads a CSV File. 
        /// </summary>
        /// <param name="aFilename"></param>
        public void ReadDataFromFile(string aFilename, AnalysisType analysisType = AnalysisType.SafetyAssessment)
        {
            // Both checks throw ApplicationException with a localized text from ResourceManager
            // before any state changes. An invalid path therefore leaves the previous rows and
            // selection intact, and all other failures come from ReadData.
            if (String.IsNullOrEmpty(aFilename))
                throw new ApplicationException(ResourceManager.GetResourceString("ImportOutputFileNameNullOrEmptyId"));
            if (!File.Exists(aFilename))
                throw new ApplicationException(ResourceManager.GetResourceString("ImportOutputFileNotExistsId"));

            // The analysis type is passed through unchanged. It chooses both the expected header
            // count and the record mapper.
            ReadData(aFilename, analysisType);
        }

        /// <summary>
        /// This method is intended for the unit tests, hence it has internal visibility to minimize exposure of irrelevant methods to end user.
        /// </summary>
        /// <param name="value">String representation of enumeration ScoreType.</param>
        /// <returns></returns>
        internal ScoreType ConvertToScoreType(string value)
        {
            // Null and empty both give ScoreType.NotSet, the same result as unrecognized text. A
            // blank score cell and an unknown word therefore end up indistinguishable.
            if (string.IsNullOrEmpty(value))
                return ScoreType.NotSet;

            // The cases are lower-case literals, so the value produced by
            // DataTypesConverters.PrepareValueForConversion has to match one of them exactly.
            value = DataTypesConverters.PrepareValueForConversion(value);
            switch (value)
            {
                case "goed":
                    return ScoreType.Good;
                case "onvoldoende":
                    return ScoreType.Insufficient;
                case "niet goed":
                    return ScoreType.NotGood;
                case "geavanceerd":
                    return ScoreType.Advanced;
                case "twijfelachtig":
                    return ScoreType.Doubtful;
                case "check z2%/2":
                    return ScoreType.CheckZ2P;
                case "bereken":
                    return ScoreType.Calculate;
                case "voldoende":
                    return ScoreType.Sufficient;
                case "nvt":
                    return ScoreType.Nvt;
                // The text 1.0e30 is matched as a string, not parsed as a number. A differently
                // written form of the same number falls through to NotSet.
                case "1.0e30":
                    return ScoreType.Invalid;
                case "grastoets nodig":
                    return ScoreType.GrasToets;
                case "?":
                    return ScoreType.Unknown;
                // Several texts collapse to one member here and again for Stabiel below. The
                // mapping is many-to-one, so the original wording cannot be recovered from the
                // enum.
                case "toets op maat":
                case "niet stabiel":
                case "verder beoordelen":
                    return ScoreType.NietStabiel;
                case "onbekend":
                    return ScoreType.UnknownDesign;
                case "stabiel":
                case "voldoet":
                    return ScoreType.Stabiel;
                default:
                    return ScoreType.NotSet;
            }
        }

        /// <summary>
        /// This method is intended for the unit tests, hence it has internal visibility to minimize exposure of irrelevant methods to end user.
        /// </summary>
        /// <param name="value">String representation of enumeration AreaNameType.</param>
        /// <returns></returns>
        internal AreaNameType ConvertToAreaType(string value)
        {
            // Unlike the other converters, there is no empty-text shortcut and no fallback. Any
            // text not listed throws ArgumentException, which propagates out of the record mapper
            // and ReadData and aborts the import.
            value = DataTypesConverters.PrepareValueForConversion(value);
            // ToLower runs after preparation, so names match regardless of letter case;
            // "IJsselmeer" becomes "ijsselmeer". During ReadData, ToLower uses the thread culture,
            // which has been switched to FileCulture.
            switch (value.ToLower())
            {
                case "anders":
                    return AreaNameType.Anders;
                case "benedenrivieren dg 1-2":
                    return AreaNameType.BenedenRivierenDg12;
                case "benedenrivieren dg 3-5":
                    return AreaNameType.BenedenRivierenDg35;
                case "bovenrivieren":
                    return AreaNameType.BovenRivieren;
                case "ijsselmeer":
                    return AreaNameType.IJsselmeer;
                case "markermeer":
                    return AreaNameType.Markermeer;
                case "noordzee":
                    return AreaNameType.Noordzee;
                case "oosterschelde":
                    return AreaNameType.Oosterschelde;
                case "randmeren":
                    return AreaNameType.Randmeren;
                case "waddenzee":
                    return AreaNameType.Waddenzee;
                case "westerschelde":
                    return AreaNameType.Westerschelde;
                default:
                    // The message carries the prepared value, so the text shown is the converted
                    // form, not the raw cell.
                    throw new ArgumentException("invalid area name : " + value);
            }
        }
          
        #endregion

        #region Private methods

        /// <summary>
        /// Reads the field directly; the property and the field always hold the same number.
        /// </summary>
        private string GetCrossSectionName()
        {
            if (this.currentRowIndex > -1)
            {
                return this.data[this.currentRowIndex].Dijkvak_ti;
            }
            return "";
        }

        private int GetDwarsprofielNummer()
        {
            if (this.currentRowIndex > -1)
            {
                return this.data[this.currentRowIndex].Dwp_ti;
            }
            return InvalidValues.CInvalidInt;
        }
      
        /// <summary>
        /// Scans from the selected row towards the end of the list and returns the first value that
        /// is not InvalidValues.CInvalid; earlier rows are never used. Example: selected row 2 with
        /// CInvalid, 5.0, 6.0 at rows 2, 3, 4 returns 5.0. With no selection, the i &gt;= 0 test
        /// fails at once. If all remaining rows are invalid, the loop runs out. Both cases return
        /// CInvalid.
        /// </summary>
        private double GetBetaDijkNormaal()
        {
            for (int i = this.CurrentRowIndex; i >= 0 && i < this.data.Count; i++)
            {
                // Equals is an exact comparison, so only the exact CInvalid value is skipped. That
                // is the value ConvertToDouble gives for an empty cell.
                if (!this.data[i].Beta_dijk_ti.Equals(InvalidValues.CInvalid))
                {
                    return this.data[i].Beta_dijk_ti;
                }
            }

            return InvalidValues.CInvalid;
        }

        /// <summary>
        /// Same forward scan as GetBetaDijkNormaal, over Z_bodem_ti.
        /// </summary>
        private double GetZbodem()
        {
            for (int i = this.CurrentRowIndex; i >= 0 && i < this.data.Count; i++)
            {
                if (!this.data[i].Z_bodem_ti.Equals(InvalidValues.CInvalid))
                {
                    return this.data[i].Z_bodem_ti;
                }
            }

            return InvalidValues.CInvalid;
        }

        /// <summary>
        /// No forward scan here, since ConvertToAreaType throws instead of returning an invalid
        /// marker.
        /// </summary>
        private AreaNameType GetAreaName()
        {
            if (this.CurrentRowIndex >= 0)
            {
                return this.data[this.CurrentRowIndex].gebied_i;
            }

            return AreaNameType.None;
        }

        /// <summary>
        /// Same forward scan as GetBetaDijkNormaal, over stormduur_i.
        /// </summary>
        private double GetStormDuration()
        {
            for (int i = this.CurrentRowIndex; i >= 0 && i < this.data.Count; i++)
            {
                if (!this.data[i].stormduur_i.Equals(InvalidValues.CInvalid))
                {
                    return this.data[i].stormduur_i;
                }
            }

            return InvalidValues.CInvalid;
        }

        /// <summary>
        /// Same forward scan as GetBetaDijkNormaal, over rho_water_i.
        /// </summary>
        private double GetRhoWater()
        {
            for (int i = this.CurrentRowIndex; i >= 0 && i < this.data.Count; i++)
            {
                if (!this.data[i].rho_water_i.Equals(InvalidValues.CInvalid))
                {
                    return this.data[i].rho_water_i;
                }
            }

            return InvalidValues.CInvalid;
        }
        
        /// <summary>
        /// A boolean option is taken from the selected row alone. No forward scan is possible,
        /// because a boolean has no invalid marker.
        /// </summary>
        private bool GetIncludeFlow()
        {
            if(this.CurrentRowIndex >= 0)
            {
                 return this.data[this.CurrentRowIndex].stroming_i;
            }

            return false;
        }

        private bool GetIncludeResidualStrength()
        {
            if (this.CurrentRowIndex >= 0)
            {
                return this.data[this.CurrentRowIndex].reststerkte_i;
            }

            return false;
        }

        private bool GetIncludeWaveDirectionInfluence()
        {
            if (this.CurrentRowIndex >= 0)
            {
                return this.data[this.CurrentRowIndex].golfcondities_i;
            }

            return false;
        }

        /// <summary>
        /// Same rule as the if-form getters above, written as a conditional expression.
        /// </summary>
        private bool GetIncludeExtraReserve()
        {
            return this.CurrentRowIndex >= 0 ? this.data[this.CurrentRowIndex].extra_reserve_i : false;
        }

        /// <summary>
        /// Reference is also what ConvertToMeetmethodeBreuksteen gives for an empty cell, so having
        /// no row and having an empty cell give the same answer.
        /// </summary>
        private MeasuringMethodBreuksteenType GetIncludeMeasuringMethodBreuksteen()
        {
            return this.CurrentRowIndex >= 0 ? this.data[this.CurrentRowIndex].meetmethode_breuksteen_i : MeasuringMethodBreuksteenType.Reference;
        }

        /// <summary>
        /// This and the following PBA getters read only the selected row and return CInvalid
        /// without a selection.
        /// </summary>
        private double GetDeltaPBA()
        {
            return this.CurrentRowIndex >= 0 ? this.data[this.CurrentRowIndex].DeltaPBA : InvalidValues.CInvalid;
        }

        private double GetEPBA()
        {
            return this.CurrentRowIndex >= 0 ? this.data[this.CurrentRowIndex].EPBA : InvalidValues.CInvalid;
        }

        private double GetCPBASand()
        {
            return this.CurrentRowIndex >= 0 ? this.data[this.CurrentRowIndex].CPBASand : InvalidValues.CInvalid;
        }

        private double GetCPBAClay()
        {
            return this.CurrentRowIndex >= 0 ? this.data[this.CurrentRowIndex].CPBAClay : InvalidValues.CInvalid;
        }

        private double GetCPBAFilter()
        {
            return this.CurrentRowIndex >= 0 ? this.data[this.CurrentRowIndex].CPBAFilter : InvalidValues.CInvalid;
        }

        private double GetQPBA()
        {
            return this.CurrentRowIndex >= 0 ? this.data[this.CurrentRowIndex].QPBA : InvalidValues.CInvalid;
        }

        private double GetNuPoissonPBA()
        {
            return this.CurrentRowIndex >= 0 ? this.data[this.CurrentRowIndex].NuPoissonPBA : InvalidValues.CInvalid;
        }

        private double GetFactorGradingPBA()
        {
            return this.CurrentRowIndex >= 0 ? this.data[this.CurrentRowIndex].FactorGradingPBA : InvalidValues.CInvalid;
        }

        /// <summary>
        /// False without a selection, matching the empty-cell result of ConvertToBool.
        /// </summary>
        private bool GetIsPBAPresent()
        {
            return this.CurrentRowIndex >= 0 ? this.data[this.CurrentRowIndex].IsPBAPresent : false;
        }

        /// <summary>
        /// Defaults to true without a selected row, the opposite of the other boolean getters. With
        /// a row, the imported afschuif_geavanceerd_i decides, and an empty cell there became
        /// false.
        /// </summary>
        private bool GetIncludeNewSlipMethod()
        {
            if ( this.CurrentRowIndex < 0)
            {
                return true;
            }
            return this.data[this.CurrentRowIndex].afschuif_geavanceerd_i;
        }

        /// <summary>
        /// Same forward scan as GetBetaDijkNormaal, over GHW_i.
        /// </summary>
        private double GetAverageHighWaterLevel()
        {
            for (int i = this.CurrentRowIndex; i >= 0 && i < this.data.Count; i++)
            {
                if (!this.data[i].GHW_i.Equals(InvalidValues.CInvalid))
                {
                    return this.data[i].GHW_i;
                }
            }
            return InvalidValues.CInvalid;
        }

        /// <summary>
        /// Same forward scan as GetBetaDijkNormaal, over GLW_i.
        /// </summary>
        private double GetAverageLowWaterLevel()
        {
            for (int i = this.CurrentRowIndex; i >= 0 && i < this.data.Count; i++)
            {
                if (!this.data[i].GLW_i.Equals(InvalidValues.CInvalid))
                {
                    return this.data[i].GLW_i;
                }
            }
            return InvalidValues.CInvalid;
        }

        /// <summary>
        /// Selected-row flag, false without a selection.
        /// </summary>
        private bool GetHoogToetsPeil()
        {
            if (this.CurrentRowIndex >= 0)
            {
                return this.data[this.CurrentRowIndex].hoogtoetspeil_i;
            }

            return false;
        }

        /// <summary>
        /// Selected-row flag, false without a selection.
        /// </summary>
        private bool GetVerkleinenPeriode()
        {
            if (this.CurrentRowIndex >= 0)
            {
                return this.data[this.CurrentRowIndex].verklein_periode_i;
            }

            return false;
        }

        /// <summary>
        /// Reads only the selected row; there is no forward scan for the offsets.
        /// </summary>
        private double GetOffsetBegin()
        {
            if (this.currentRowIndex > -1)
            {
                return this.data[this.currentRowIndex].X1_ti;
            }
            return InvalidValues.CInvalid;
        }

        /// <summary>
        /// Same as GetOffsetBegin, over X2_ti.
        /// </summary>
        private double GetOffsetEnd()
        {
            if (this.currentRowIndex > -1)
            {
                return this.data[this.currentRowIndex].X2_ti;
            }
            return InvalidValues.CInvalid;
        }

        /// <summary>
        /// Same forward scan as GetBetaDijkNormaal, over Tana_bodem_ti.
        /// </summary>
        private double GetTanaBodem()
        {
            for (int i = this.CurrentRowIndex; i >= 0 && i < this.data.Count; i++)
            {
                if (!this.data[i].Tana_bodem_ti.Equals(InvalidValues.CInvalid))
                {
                    return this.data[i].Tana_bodem_ti;
                }
            }

            return InvalidValues.CInvalid;
        }

        /// <summary>
        /// Three-step fallback: the selected row; else the first row when any rows exist; else
        /// YesNoQuestionMark.No. Example: with no selection and a first row holding "?", the result
        /// is QuestionMark.
        /// </summary>
        private YesNoQuestionMark GetBreedteKering()
        {
            if (this.currentRowIndex > -1)
            {
                return this.data[this.currentRowIndex].Breedte_kering_ti;
            }
            return this.data.Count > 0 ? this.data[0].Breedte_kering_ti : YesNoQuestionMark.No;
        }

        /// <summary>
        /// Unknown is returned for empty text and for any text not listed. The combined
        /// "onderbeloop/bovenbeloop" literal has its own member, so the slash is part of the match.
        /// </summary>
        private SegmentTypes ConvertToSegmentType(string value)
        {
            if (string.IsNullOrEmpty(value)) return SegmentTypes.Unknown;

            value = DataTypesConverters.PrepareValueForConversion(value);
            switch (value)
            {
                case "kruin":
                    return SegmentTypes.Kruin;
                case "buitenberm":
                    return SegmentTypes.BuitenBerm;
                case "binnenberm":
                    return SegmentTypes.BinnenBerm;
                case "onderbeloop":
                    return SegmentTypes.OnderBeloop;
                case "bovenbeloop":
                    return SegmentTypes.BovenBeloop;
                case "onderbeloop/bovenbeloop":
                    return SegmentTypes.OnderBeloopBovenBeloop;
                case "onderbeloop_binnen":
                    return SegmentTypes.OnderBeloopBinnen;
                case "bovenbeloop_binnen":
                    return SegmentTypes.BovenBeloopBinnen;
                default:
                    return SegmentTypes.Unknown;
            }
        }

        private CoverLayerType ConvertToTopLayerType(string type)
        {
            // Empty string is valid, all other exceptions should be thrown (such as FormatExceptions)
            if (type.Equals(""))  
                return CoverLayerType.GetCoverLayerTypeByCode(0, 0, 0);

            return CoverLayerType.GetCoverLayerTypeByName(Convert.ToDouble(type, FileCulture).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Only the texts "1" to "11" map to members. Anything else, including "0", "12" or "1.0",
        /// gives Unknown rather than an error, because the match is on text, not on a parsed
        /// number.
        /// </summary>
        private BlockRevetmentType ConvertToBlockRevetmentType(string value)
        {
            if (string.IsNullOrEmpty(value)) return BlockRevetmentType.Unknown;

            value = DataTypesConverters.PrepareValueForConversion(value);
            switch (value)
            {
                case "1":
                    return BlockRevetmentType.One;
                case "2":
                    return BlockRevetmentType.Two;
                case "3":
                    return BlockRevetmentType.Three;
                case "4":
                    return BlockRevetmentType.Four;
                case "5":
                    return BlockRevetmentType.Five;
                case "6":
                    return BlockRevetmentType.Six;
                case "7":
                    return BlockRevetmentType.Seven;
                case "8":
                    return BlockRevetmentType.Eight;
                case "9":
                    return BlockRevetmentType.Nine;
                case "10":
                    return BlockRevetmentType.Ten;
                case "11":
                    return BlockRevetmentType.Eleven;
                default:
                    return BlockRevetmentType.Unknown;
            }
        }

        /// <summary>
        /// Empty or unlisted text both mean NotGrouted. Only the two listed material texts give a
        /// grouted value.
        /// </summary>
        private GroutedType ConvertToGroutedType(string value)
        {
            if (string.IsNullOrEmpty(value)) return GroutedType.NotGrouted;

            value = DataTypesConverters.PrepareValueForConversion(value);
            switch (value)
            {
                case "gietasfalt":
                    return GroutedType.GroutedAsphalt;
                case "beton":
                    return GroutedType.GroutedConcrete;
                default:
                    return GroutedType.NotGrouted;
            }
        }

        /// <summary>
        /// Empty or unlisted text gives Unknown. Only the two listed texts give Dike or Breakwater.
        /// </summary>
        private CrossSectionType ConvertToCrossSectionType(string value)
        {
            if (string.IsNullOrEmpty(value)) return CrossSectionType.Unknown;

            value = DataTypesConverters.PrepareValueForConversion(value);
            switch (value)
            {
                case "dijk":
                    return CrossSectionType.Dike;
                case "havendam":
                    return CrossSectionType.Breakwater;
                default:
                    return CrossSectionType.Unknown;
            }
        }

        /// <summary>
        /// Tolerant three-way mapping. Unlike ConvertToBool, unrecognized text gives No instead of
        /// throwing, so "x" and "" both end as No.
        /// </summary>
        private YesNoQuestionMark ConvertToYesNoQuestionMark(string value)
        {
            if (string.IsNullOrEmpty(value)) return YesNoQuestionMark.No;

            value = DataTypesConverters.PrepareValueForConversion(value);
            if (value == "j" || value == "ja")
            {
                return YesNoQuestionMark.Yes;
            }
            else if (value == "n" || value == "nee")
            {
                return YesNoQuestionMark.No;
            }
            else if (value == "?")
            {
                return YesNoQuestionMark.QuestionMark;
            }
            return YesNoQuestionMark.No;
        }

        private double ConvertToDouble(string value)
        {
            if (string.IsNullOrEmpty(value)) return InvalidValues.CInvalid; // when empty, assume the default value

            return Convert.ToDouble(value, FileCulture);
        }

        /// <summary>
        /// Same pattern for integers: CInvalidInt for empty text. Convert.ToInt32 throws
        /// FormatException on text such as "2.5" and OverflowException beyond the Int32 range.
        /// </summary>
        private int ConvertToInt(string value)
        {
            if (string.IsNullOrEmpty(value)) return InvalidValues.CInvalidInt; // when empty, assume the default value

            return Convert.ToInt32(value, FileCulture);
        }

        /// <summary>
        /// Accepts j or ja and n or nee after preparation. Otherwise it falls back to
        /// Convert.ToBoolean, which accepts only True or False in any letter case and throws
        /// FormatException on anything else, such as "?" or "1".
        /// </summary>
        private bool ConvertToBool(string value)
        {
            // NB. This bool conversion method can NOT be used in the Convert method: ConvertToYesNoQuestionMark()

            if (string.IsNullOrEmpty(value)) return false; // when empty, assume the default value

            value = DataTypesConverters.PrepareValueForConversion(value);
            if (value == "j" || value == "ja")
            {
                return true;
            }
            else if (value == "n" || value == "nee")
            {
                return false;
            }
            return Convert.ToBoolean(value, FileCulture);
        }

        /// <summary>
        /// Compares the raw text without PrepareValueForConversion, so the match is exact and
        /// case-sensitive. "highest point" gives Reference, as does any unlisted or empty value.
        /// </summary>
        private MeasuringMethodBreuksteenType ConvertToMeetmethodeBreuksteen(string value)
        {
            if (string.IsNullOrEmpty(value)) return MeasuringMethodBreuksteenType.Reference;
            if (value == "Reference") return MeasuringMethodBreuksteenType.Reference;
            if (value == "Highest point") return MeasuringMethodBreuksteenType.HighestPoint;

            return MeasuringMethodBreuksteenType.Reference;
        }

        /// <summary>
        /// Maps/converts a csv record to an ImportOutputFromCsvData object.
        /// </summary>
        private ImportOutputFromCsvData CreateRecord(AnalysisType analysisType, CsvReader csv)
        {
            ImportOutputFromCsvData newRecord = null;
            // The analysis type picks both the column layout and the mapper. The header count
            // checked in ReadData must belong to the same layout as the mapper chosen here.
            switch (analysisType)
            {
                case AnalysisType.SafetyAssessment:
                    newRecord = CreateValidationRecord(csv);
                    break;
                case AnalysisType.Design:
                    newRecord = CreateDesignRecord(csv);
                    break;
                // Any type other than the two handled throws for the first data row. By then the
                // header check has already compared against the assessment count, because only
                // Design selects the design count. A file with no data rows never reaches this
                // throw.
                default:
                    throw new InvalidDataException("Specified analysis type not supported!");
            }
            return newRecord;
        }

        /// <summary>
        /// Create an validation/assessment instance.
        /// </summary>
        /// <param name="csv">The csv.</param>
        /// <returns></returns>
        private ImportOutputFromCsvData CreateValidationRecord(CsvReader csv)
        {
            // Only CreateRecord calls this method, with the open reader from ReadData.
            if (csv == null)
                throw new ArgumentNullException(nameof(csv));

            // A fresh record is built per row, so nothing carries over between rows except through
            // the forward-scan getters.
            var newRecord = new ImportOutputFromCsvData();
            var count = new Counter { Index = 0 }; // NB. Start count at 0, i.e. don't read the Indicator as field.

            // Fixed fields
            newRecord.Indicator_t = ConvertToInt(csv[0]);

            // Variable fields
            newRecord.Dijkvak_ti = csv[count.GetIncremented()];
            // Every field from here on is positional: each GetIncremented call moves to the next
            // column. The statement order is therefore the file's column order. Inserting,
            // removing or reordering one line shifts every later field and usually ends in a
            // FormatException or silently wrong values.
            newRecord.Vlak_ti = ConvertToInt(csv[count.GetIncremented()]);
            newRecord.Dwp_ti = ConvertToInt(csv[count.GetIncremented()]);
            newRecord.X1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.X2_ti = ConvertToDouble(csv[count.GetIncremented()]);

            // The construction and damage years are parsed only when the cell holds an integer per
            // int.TryParse, which uses the thread culture set to FileCulture. Otherwise the field
            // keeps its default, and the counter still moves on, so a blank or textual year does
            // not shift later columns. These two columns exist only in this layout.
            int value = 0;
            if (int.TryParse(csv[count.GetIncremented()], out value))
                newRecord.Aanlegjaar_ti = ConvertToInt(csv[count.Index]);

            if (int.TryParse(csv[count.GetIncremented()], out value))
                newRecord.Schadejaar_ti = ConvertToInt(csv[count.Index]);

            // Kept as raw text here. Near the end it is converted with
            // DataTypesConverters.ConvertToCrossSectionType into CrossSectionUserSpecificed.
            newRecord.Havendam_ti = csv[count.GetIncremented()];
            newRecord.Beta_dijk_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Z_bodem_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tana_bodem_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Yl_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zl_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Yr_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zr_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zo_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zb_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tana_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Bsegment_ti = ConvertToDouble(csv[count.GetIncremented()]);
            // A non-numeric top layer cell throws here and ends the whole import.
            newRecord.Ttoplaagtype_ti = ConvertToTopLayerType(csv[count.GetIncremented()]);
            // This parsed list is only the input to validation. It is replaced later by the
            // validated list.
            newRecord.Onderlaagtype_ti = DataTypesConverters.ConvertToSubSoilTypes(csv[count.GetIncremented()]);
            newRecord.D_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Bblok_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Lblok_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ss_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Sl_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Omega_ti = ConvertToDouble(csv[count.GetIncremented()]);

            // Gaten_ti and Gataantal1_ti together decide IsHolesPresent at the end of this method.
            newRecord.Gaten_ti = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.Gatgrootte1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Gataantal1_ti = ConvertToInt(csv[count.GetIncremented()]);
            newRecord.Gatgrootte2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Gataantal2_ti = ConvertToInt(csv[count.GetIncremented()]);
            newRecord.Gatgrootte3_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Gataantal3_ti = ConvertToInt(csv[count.GetIncremented()]);
            newRecord.Opening_ti = ConvertToDouble(csv[count.GetIncremented()]);

            newRecord.Rho_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ingewassen_ti = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.D15inwas_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Geklemd_ti = ConvertToYesNoQuestionMark(csv[count.GetIncremented()]);

            newRecord.D_oneffen_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D_ingieting_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.b_Breuksteen_ti = ConvertToDouble(csv[count.GetIncremented()]);
            // The two PBA layer values exist only in this layout and are handed to
            // ValidateSubSoilTypes below.
            newRecord.D_PBA_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D15_PBA_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.geo1_ti = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.Tg_geo1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Q_geo1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.H_geo1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.B1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D15f1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D50f1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Nf1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Filter2_ti = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.B2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D15f2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D50f2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Nf2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.O90_geo2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tg_geo2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Q_geo2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.H_geo2_ti = ConvertToDouble(csv[count.GetIncremented()]);

            // Raw configuration value. It is overwritten with the validated value after
            // ValidateConfigurationStructureType has run.
            newRecord.Dijkopbouw_ti = DataTypesConverters.ConvertToConfigurationStructureType(csv[count.GetIncremented()]);
            newRecord.Bklei_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Kleikwaliteit_ti = DataTypesConverters.ConvertToClayQualityType(csv[count.GetIncremented()]);
            newRecord.D50klei_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D90klei_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D15zand_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D50zand_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D90zand_ti = ConvertToDouble(csv[count.GetIncremented()]);

            newRecord.Overg_ti = DataTypesConverters.ConvertToTransitionStructureType(csv[count.GetIncremented()]);
            newRecord.dijkbreedte_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Breedte_kering_ti = ConvertToYesNoQuestionMark(csv[count.GetIncremented()]);
            
            // ervaring_zorgplicht_ti has no column. Every assessment record gets
            // ExperienceRemainingTypes.Good, and the counter does not move for it.
            newRecord.ervaring_zorgplicht_ti = ExperienceRemainingTypes.Good;
            // The remarks column is stored as raw text, with no empty-text handling.
            newRecord.Opmerkingen_ti = csv[count.GetIncremented()];

            // Tabelgegevens
            newRecord.H_GHW_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.H_toets_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.H_dMWS_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Hs_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tp_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Beta_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.T_copybelast_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.U_stroom_t = ConvertToDouble(csv[count.GetIncremented()]);
            // Unknown score text gives NotSet here instead of failing, as do all score columns
            // below.
            newRecord.Score_afschuif_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.Bklei_o_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Score_filter_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.Score_uitspoel_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.safety_factor_residual_strength_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.C_berm_Hs_over_DeltaD_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ksi_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Type_eenvoudig_t = ConvertToBlockRevetmentType(csv[count.GetIncremented()]);
            newRecord.G_t_eenvoudig_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Score_toplaag_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.Score_stroming_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.D_over_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Score_overgang_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.T_restf_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.T_restk_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Score_reststerkte_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.Eindscore_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.Beheerder_t = DataTypesConverters.ConvertToDikeManagerJudgementTypes(csv[count.GetIncremented()]);
            // Stored as raw text.
            newRecord.Verschil_t = csv[count.GetIncremented()];

            // The final judgement is read here and copied into Eindoordeel_t further down.
            newRecord.Eindoordeel_steentoets_t = ConvertToScoreType(csv[count.GetIncremented()]);

            newRecord.Fout_t = csv[count.GetIncremented()];
            newRecord.Waarschuwing_t = csv[count.GetIncremented()];
            newRecord.Hoort_bij_dwp_t = ConvertToBool(csv[count.GetIncremented()]);
            
            newRecord.Tana_bodem_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zo_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zb_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tana_top_rek_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Bsegm_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Yl_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zl_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Yr_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zr_t = ConvertToDouble(csv[count.GetIncremented()]);
            // Yes/no columns read with ConvertToBool throw on "?", while Geklemd_t on the next
            // line uses the tolerant three-way converter.
            newRecord.Toetsing_t = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.Geklemd_t = ConvertToYesNoQuestionMark(csv[count.GetIncremented()]);
            newRecord.Segmenttype_t = ConvertToSegmentType(csv[count.GetIncremented()]);
            newRecord.Z_bodem_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Hkr_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Bkruin_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Invoerlogica_t = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.Onderlaagtype_t = DataTypesConverters.ConvertToSubSoilTypes(csv[count.GetIncremented()]);
            newRecord.BBlok_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.LBlok_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D_top_rek_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D_to_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ss_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Sl_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Omega_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Rho_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Delta_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D15inwas_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.N_inwas_t = ConvertToDouble(csv[count.GetIncremented()]);
            // In this layout Ingegoten_t comes after D15inwas_t and N_inwas_t; the design layout
            // reverses that order.
            newRecord.Ingegoten_t = ConvertToGroutedType(csv[count.GetIncremented()]);
            newRecord.Opening_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Typesteenzetting_t = ConvertToBlockRevetmentType(csv[count.GetIncremented()]);
            newRecord.B1_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D50f1_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Nf1_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Af1_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Bf1_t = ConvertToDouble(csv[count.GetIncremented()]);
	    newRecord.Kf1_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Filter2_t = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.D50f2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Nf2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Af2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Bf2_t = ConvertToDouble(csv[count.GetIncremented()]);
	    newRecord.Kf2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Kleikwaliteit_t = DataTypesConverters.ConvertToClayQualityType(csv[count.GetIncremented()]);
            newRecord.Dijkopbouw_t = DataTypesConverters.ConvertToConfigurationStructureType(csv[count.GetIncremented()]);
            newRecord.D15zand_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D50zand_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D90zand_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tana_top_rek_veilig_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_stoot_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_stoot_to_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_langs_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_langs_to_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_gat1_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_gat1_to_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_gat2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_gat2_to_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_gat3_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_gat3_to_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_to_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Labda_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Labda_to_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Db_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Bberm_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.LBerm_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ksi_op_toets_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tana_oploop_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Oploop_t = ConvertToDouble(csv[count.GetIncremented()]);

            newRecord.Constructie_t = ConvertToCrossSectionType(csv[count.GetIncremented()]);
            newRecord.Hs_toets_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tp_toets_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tana_fict_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_beta_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.MWS_dijk_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_g_t_dijk_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_t_o_dijk_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D_Over_dijk_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Score_toplaag_dijk_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.X_s_hoog_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_min_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tan_thetaf_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Cberm_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.C_bovenbeloop_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.C_onv_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.T_belast_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_b_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_sklap_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_sfront_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.X_fimax_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_k_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.B_klap_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_b2p_hoog_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_b2p_steil_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tan_teta_f_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_min2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.X_s_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_wmax_K1Z_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_wmax_K1L_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_wmax_K2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_wmax_HF_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_wmax_SF_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_gtm_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_gtlos_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_havendam_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.MWS_dam_bu_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.MWS_dam_bi_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.H_MWS_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_g_t_dam_bi_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_g_t_dam_bu_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_g_t_dam_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_t_o_dam_bi_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_t_o_dam_bu_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_t_o_dam_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D_Over_dam_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Score_toplaag_dam_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.I_neer_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.I_op_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Score_filter_eenv_t = ConvertToScoreType(csv[count.GetIncremented()]);
            // Note the field name has no suffix, but it is read at this position in both layouts.
            newRecord.t_bezwijk = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.stability_factor_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.dijkbreedte_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.breedte_kering_t = ConvertToYesNoQuestionMark(csv[count.GetIncremented()]);

            newRecord.T_o_eenvoudig_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tana_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.E_VGD_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Sop_iterate_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.N_iterate_t = ConvertToInt(csv[count.GetIncremented()]);
            newRecord.Hs_start_iter_t = ConvertToDouble(csv[count.GetIncremented()]);
            // Eindoordeel_t has no column of its own in this layout; it mirrors
            // Eindoordeel_steentoets_t read earlier. The counter is not advanced for it.
            newRecord.Eindoordeel_t = newRecord.Eindoordeel_steentoets_t;
            // ConvertToAreaType throws on an unlisted area, which ends the whole import.
            newRecord.gebied_i = ConvertToAreaType(csv[count.GetIncremented()]);

            newRecord.stormduur_i = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.rho_water_i = ConvertToDouble(csv[count.GetIncremented()]);
            // Seven option columns read with ConvertToBool follow. A "?" or any text other than j,
            // ja, n, nee, true or false aborts the import here.
            newRecord.stroming_i = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.afschuif_geavanceerd_i = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.reststerkte_i = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.verklein_periode_i = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.hoogtoetspeil_i = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.golfcondities_i = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.extra_reserve_i = ConvertToBool(csv[count.GetIncremented()]);
            // Exact, case-sensitive match; any other text becomes Reference.
            newRecord.meetmethode_breuksteen_i = ConvertToMeetmethodeBreuksteen(csv[count.GetIncremented()]);

            // Nine PBA columns in fixed order: a presence flag, then eight values, which the PBA
            // getters return for the selected row.
            newRecord.IsPBAPresent = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.DeltaPBA = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.EPBA = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.CPBASand = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.CPBAClay = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.CPBAFilter = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.QPBA = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.NuPoissonPBA = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.FactorGradingPBA = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.X1_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.X2_t = ConvertToDouble(csv[count.GetIncremented()]);
            // The low level column comes before the high level column.
            newRecord.GLW_i = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.GHW_i = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.h_MP_i = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.htoets_i = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.u_stroom_i = ConvertToDouble(csv[count.GetIncremented()]);

            // Read all the hydraulic conditions

            WaterLevels levels = new WaterLevels();
            // Created here, so the Add calls below never reach the lazy creation inside
            // ImportOutputFromCsvData.Add.
            newRecord.HydraulicData = new Dictionary<string, WaterLevels>();

            // Three groups of 8 levels, each level taking three columns in the order Hs, Tp, beta.
            // That is 3 × 8 × 3 = 72 columns, followed by one Hsmin column and 8 h columns: 81 in
            // all.
            for (var i = 0; i < 8; i++)
            {
                WaterLevel level = new WaterLevel();
                
                level.Hs = ConvertToDouble(csv[count.GetIncremented()]);
                level.Tp = ConvertToDouble(csv[count.GetIncremented()]);
                level.beta = ConvertToDouble(csv[count.GetIncremented()]);

                levels.Add(level);
            }

            // Each key can be added only once, because Dictionary.Add throws on a repeated key.
            // The h loop below looks the groups up by these same strings.
            newRecord.Add("columns", levels);

            // A fresh collection is needed per group; without it, both keys would share one list
            // that grows to 16 levels.
            levels = new WaterLevels();

            for (var i = 0; i < 8; i++)
            {
                WaterLevel level = new WaterLevel();

                level.Hs = ConvertToDouble(csv[count.GetIncremented()]);
                level.Tp = ConvertToDouble(csv[count.GetIncremented()]);
                level.beta = ConvertToDouble(csv[count.GetIncremented()]);

                levels.Add(level);
            }

            // Second group stored under "blocks", with the same eight-level shape.
            newRecord.Add("blocks", levels);

            levels = new WaterLevels();

            for (var i = 0; i < 8; i++)
            {
                WaterLevel level = new WaterLevel();

                level.Hs = ConvertToDouble(csv[count.GetIncremented()]);
                level.Tp = ConvertToDouble(csv[count.GetIncremented()]);
                level.beta = ConvertToDouble(csv[count.GetIncremented()]);

                levels.Add(level);
            }

            // Third group stored under "breuksteen".
            newRecord.Add("breuksteen", levels);

            // One Hsmin value is copied into every level of all three groups.
            double hsmin = ConvertToDouble(csv[count.GetIncremented()]);

            // The i-th h column goes to the i-th level of each group, so Levels[i] must exist for
            // i from 0 to 7. The loops above add exactly 8 non-null levels per group, which keeps
            // this indexing in range.
            for (var i = 0; i < 8; i++)
            {
                double h = ConvertToDouble(csv[count.GetIncremented()]);

                // The keys looked up here must match the ones used in Add above, or the indexer
                // throws KeyNotFoundException.
                var columns = newRecord.HydraulicData["columns"];
                columns.Levels[i].h = h;
                columns.Levels[i].Hsmin = hsmin;

                var blocks = newRecord.HydraulicData["blocks"];
                blocks.Levels[i].h = h;
                blocks.Levels[i].Hsmin = hsmin;

                var breuksteen = newRecord.HydraulicData["breuksteen"];
                breuksteen.Levels[i].h = h;
                breuksteen.Levels[i].Hsmin = hsmin;
            }
            // Make 1 ImportDikeBuildTypeData object to avoid repeating the arguments in all methods.
            ImportDikeBuildTypeData importDikeData = new ImportDikeBuildTypeData()
                              {
                                  dijkopbouw = newRecord.Dijkopbouw_ti,
                                  Bklei = newRecord.Bklei_ti,
                                  D50klei = newRecord.D50klei_ti,
                                  D90klei = newRecord.D90klei_ti,
                                  isToetsing = true,
                                  Kleikwaliteit_ti = newRecord.Kleikwaliteit_ti,
                                  UnderLayerTypes = newRecord.Onderlaagtype_ti
                              };

            // ValidateConfigurationStructureType writes its result into
            // newImportData.DikebuildType, which is read right after. isToetsing is true on this
            // path and false on the design path.
            ImportValidationData newImportData = new ImportValidationData { BlockRevetmentType = newRecord.Typesteenzetting_t };
            ImportValidation.ValidateConfigurationStructureType(importDikeData, newImportData);
            ConfigurationStructureType validatedConfigStructType = newImportData.DikebuildType;

            // Runs after the configuration check because it receives the validated DikebuildType.
            // Its results land in newImportData.UnderlayerTypes and in the message list read
            // below.
            ImportValidation.ValidateSubSoilTypes(new ImportUnderLayerTypesData()
            {                
                UnderLayerTypes = newRecord.Onderlaagtype_ti,
                Tg_geo1_i = newRecord.Tg_geo1_ti,
                Q_geo1_i = newRecord.Q_geo1_ti,
                H_geo1_i = newRecord.H_geo1_ti,
                B1_i = newRecord.B1_ti,
                D15f1_i = newRecord.D15f1_ti,
                D50f1_i = newRecord.D50f1_ti,
                Nf1_i = newRecord.Nf1_ti,
                DikebuildType = validatedConfigStructType,
                Tg_geo2_i = newRecord.Tg_geo2_ti,
                Q_geo2_i = newRecord.Q_geo2_ti,
                H_geo2_i = newRecord.H_geo2_ti,
                O90_geo2_i = newRecord.O90_geo2_ti,
                BKlei = newRecord.Bklei_ti,
                Toplayertype = newRecord.Ttoplaagtype_ti,
                D15_PBA = newRecord.D15_PBA_ti,
                D_PBA_ti = newRecord.D_PBA_ti
            }, newImportData);

            // From here on, the validated layer list, not the parsed Onderlaagtype_ti, drives the
            // presence flags.
            List<SubSoilType> underLayers = newImportData.UnderlayerTypes;
            
            // Each flag combines the validated layer list with the raw thickness and grading
            // values where these are passed.
            newRecord.IsGeoTextile1Present = DataTypesConverters.IsGeoFirstGeoTextilePresent(underLayers, newRecord.Tg_geo1_ti, newRecord.Q_geo1_ti, newRecord.H_geo1_ti);
            newRecord.IsUpperFilterLayerPresent = DataTypesConverters.IsFilterLayer1Present(underLayers, newRecord.B1_ti, newRecord.D15f1_ti, newRecord.D50f1_ti, newRecord.Nf1_ti);
            newRecord.IsSecondFilterLayerPresent = DataTypesConverters.IsFilterLayer2Present(underLayers, newRecord.B2_ti, newRecord.D15f2_ti, newRecord.D50f2_ti, newRecord.Nf2_ti);
            newRecord.IsGeoTextile2Present = DataTypesConverters.IsGeoSecondGeoTextilePresent(underLayers);
            newRecord.IsGeoTextileVlijlaagPresent = DataTypesConverters.IsBrickLayerPresent(underLayers);
            newRecord.IsClayLayerPresent = DataTypesConverters.IsClayLayerPresent(underLayers);
            // Uses the sand gradings read from the output part (D15zand_t, D50zand_t, D90zand_t)
            // together with the validated configuration.
            newRecord.IsSandLayerPresent = DataTypesConverters.IsSandLayerPresent(newRecord.D15zand_t, newRecord.D50zand_t, newRecord.D90zand_t, validatedConfigStructType);
            newRecord.IsAsphaltPresent = DataTypesConverters.IsSandAsphaltLayerPresent(underLayers);
            // Holes count as present when the yes/no column is true or the first hole count is
            // above zero. Example: Gaten_ti "n" with Gataantal1_ti 3 gives true.
            newRecord.IsHolesPresent = newRecord.Gaten_ti || newRecord.Gataantal1_ti>0;
            newRecord.CrossSectionUserSpecificed = DataTypesConverters.ConvertToCrossSectionType(newRecord.Havendam_ti);
            // The raw configuration and layer list are replaced only now, after all checks have
            // used the raw values. ToList stores a new list rather than the validator's own
            // instance.
            newRecord.Dijkopbouw_ti = validatedConfigStructType;
            newRecord.Onderlaagtype_ti = underLayers.ToList();            
            // Messages from both validation calls end up on the record, also as a new list.
            newRecord.ImportMessages = newImportData.ImportMessageData.GetMessages().ToList();

            // BSandAsphalt is 0.0 unless sand asphalt is present without a clay layer, in which
            // case it takes the Bklei_ti thickness. Example: asphalt present, no clay and Bklei_ti
            // 0.3 give 0.3; asphalt together with clay gives 0.0.
            newRecord.BSandAsphalt = 0.0;

            if (newRecord.IsAsphaltPresent && !newRecord.IsClayLayerPresent)
                newRecord.BSandAsphalt = newRecord.Bklei_ti;

            return newRecord;
        }

        /// <summary>
        /// Create a design run instance.
        /// </summary>
        /// <param name="csv">The csv.</param>
        /// <returns></returns>
        private ImportOutputFromCsvData CreateDesignRecord(CsvReader csv)
        {
            // Follows CreateValidationRecord step for step but reads the design column layout,
            // which is checked against expectedNumberOfHeadersDesign. The column sequences differ,
            // so a shared column must be edited in both mappers, each time against its own layout.
            if (csv == null)
                throw new ArgumentNullException(nameof(csv));

            var newRecord = new ImportOutputFromCsvData();
            var count = new Counter { Index = 0 }; // NB. Start count at 0, i.e. don't read the Indicator as field.

            // Fixed fields
            newRecord.Indicator_t = ConvertToInt(csv[0]);

            // Variable fields
            newRecord.Dijkvak_ti = csv[count.GetIncremented()];
         
            newRecord.Vlak_ti = ConvertToInt(csv[count.GetIncremented()]);

            // NB. use expected columns if a new column needs to be added!
            newRecord.Dwp_ti = ConvertToInt(csv[count.GetIncremented()]);
            newRecord.X1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.X2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            // Unlike the assessment layout, no year columns sit between X2_ti and Havendam_ti.
            newRecord.Havendam_ti = csv[count.GetIncremented()];
            newRecord.Beta_dijk_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Z_bodem_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tana_bodem_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Yl_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zl_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Yr_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zr_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zo_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zb_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tana_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Bsegment_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ttoplaagtype_ti = ConvertToTopLayerType(csv[count.GetIncremented()]);
            newRecord.Onderlaagtype_ti = DataTypesConverters.ConvertToSubSoilTypes(csv[count.GetIncremented()]);

            newRecord.D_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Bblok_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Lblok_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ss_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Sl_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Omega_ti = ConvertToDouble(csv[count.GetIncremented()]);

            newRecord.Gaten_ti = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.Gatgrootte1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Gataantal1_ti =  ConvertToInt(csv[count.GetIncremented()]);
            newRecord.Gatgrootte2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Gataantal2_ti = ConvertToInt(csv[count.GetIncremented()]);
            newRecord.Gatgrootte3_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Gataantal3_ti = ConvertToInt(csv[count.GetIncremented()]);
            newRecord.Opening_ti = ConvertToDouble(csv[count.GetIncremented()]);

            newRecord.Rho_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ingewassen_ti = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.D15inwas_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Geklemd_ti = ConvertToYesNoQuestionMark(csv[count.GetIncremented()]);

            newRecord.D_oneffen_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D_ingieting_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.b_Breuksteen_ti = ConvertToDouble(csv[count.GetIncremented()]); 

            // There are no D_PBA_ti and D15_PBA_ti columns in this layout. Those fields stay 0,
            // yet they are still passed to ValidateSubSoilTypes below.
            newRecord.geo1_ti = ConvertToBool(csv[count.GetIncremented()]);            
            newRecord.Tg_geo1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Q_geo1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.H_geo1_ti = ConvertToDouble(csv[count.GetIncremented()]);

            newRecord.B1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D15f1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D50f1_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Nf1_ti = ConvertToDouble(csv[count.GetIncremented()]);

            newRecord.Filter2_ti = ConvertToBool(csv[count.GetIncremented()]);

            newRecord.B2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D15f2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D50f2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Nf2_ti = ConvertToDouble(csv[count.GetIncremented()]);

            newRecord.O90_geo2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tg_geo2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Q_geo2_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.H_geo2_ti = ConvertToDouble(csv[count.GetIncremented()]); 
            
            newRecord.Dijkopbouw_ti = DataTypesConverters.ConvertToConfigurationStructureType(csv[count.GetIncremented()]);
            newRecord.Bklei_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Kleikwaliteit_ti = DataTypesConverters.ConvertToClayQualityType(csv[count.GetIncremented()]);
            newRecord.D50klei_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D90klei_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D15zand_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D50zand_ti = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D90zand_ti = ConvertToDouble(csv[count.GetIncremented()]);

            newRecord.Overg_ti = DataTypesConverters.ConvertToTransitionStructureType(csv[count.GetIncremented()]);
            // Breedte_kering_ti follows Overg_ti directly here; the dijkbreedte_ti column of the
            // assessment layout is absent.
            newRecord.Breedte_kering_ti = ConvertToYesNoQuestionMark(csv[count.GetIncremented()]);

            // GoedGetoetst_ti is read only in this layout. ervaring_zorgplicht_ti is not set by
            // this mapper and keeps its default.
            newRecord.GoedGetoetst_ti = ConvertToYesNoQuestionMark(csv[count.GetIncremented()]);
            newRecord.Opmerkingen_ti = csv[count.GetIncremented()];

            // Tabelgegevens
            newRecord.H_GHW_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.H_toets_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.H_dMWS_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Hs_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tp_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Beta_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.T_copybelast_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.U_stroom_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Score_afschuif_t = ConvertToScoreType(csv[count.GetIncremented()]);
            // The design output block skips Bklei_o_t and safety_factor_residual_strength_t. After
            // Eindscore_t, it reads D_over_to and D_over_klei in place of the transition, residual
            // strength, manager and final-judgement columns.
            newRecord.Score_filter_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.Score_uitspoel_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.C_berm_Hs_over_DeltaD_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ksi_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Type_eenvoudig_t = ConvertToBlockRevetmentType(csv[count.GetIncremented()]);
            newRecord.G_t_eenvoudig_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Score_toplaag_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.Score_stroming_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.Eindscore_t = ConvertToScoreType(csv[count.GetIncremented()]);

            newRecord.D_over_to = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D_over_klei = ConvertToDouble(csv[count.GetIncremented()]);

            newRecord.Fout_t = csv[count.GetIncremented()];
            newRecord.Waarschuwing_t = csv[count.GetIncremented()];
            newRecord.Hoort_bij_dwp_t = ConvertToBool(csv[count.GetIncremented()]);
            
            newRecord.Tana_bodem_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zo_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zb_t = ConvertToDouble(csv[count.GetIncremented()]);
            // No Tana_top_rek_t column sits between Zb_t and Bsegm_t in this layout.
            newRecord.Bsegm_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Yl_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zl_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Yr_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Zr_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Toetsing_t = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.Geklemd_t = ConvertToYesNoQuestionMark(csv[count.GetIncremented()]);
            newRecord.Segmenttype_t = ConvertToSegmentType(csv[count.GetIncremented()]);
            newRecord.Z_bodem_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Hkr_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Bkruin_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Invoerlogica_t = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.Onderlaagtype_t = DataTypesConverters.ConvertToSubSoilTypes(csv[count.GetIncremented()]);
            newRecord.BBlok_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.LBlok_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D_top_rek_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D_to_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ss_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Sl_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Omega_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Rho_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Delta_t = ConvertToDouble(csv[count.GetIncremented()]);
            // Ingegoten_t comes before D15inwas_t and N_inwas_t here, the reverse of the
            // assessment order. Swapping them would feed grout text to ConvertToDouble, which can
            // throw FormatException.
            newRecord.Ingegoten_t = ConvertToGroutedType(csv[count.GetIncremented()]);
            newRecord.D15inwas_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.N_inwas_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Opening_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Typesteenzetting_t = ConvertToBlockRevetmentType(csv[count.GetIncremented()]);
            newRecord.B1_t = ConvertToDouble(csv[count.GetIncremented()]); 
            newRecord.D50f1_t = ConvertToDouble(csv[count.GetIncremented()]); 
            newRecord.Nf1_t = ConvertToDouble(csv[count.GetIncremented()]); 
            newRecord.Af1_t = ConvertToDouble(csv[count.GetIncremented()]); 
            newRecord.Bf1_t = ConvertToDouble(csv[count.GetIncremented()]);
	    newRecord.Kf1_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Filter2_t = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.D50f2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Nf2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Af2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Bf2_t = ConvertToDouble(csv[count.GetIncremented()]);
	    newRecord.Kf2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Kleikwaliteit_t = DataTypesConverters.ConvertToClayQualityType(csv[count.GetIncremented()]);
            newRecord.Dijkopbouw_t = DataTypesConverters.ConvertToConfigurationStructureType(csv[count.GetIncremented()]);
            newRecord.D15zand_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D50zand_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D90zand_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tana_top_rek_veilig_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_stoot_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_stoot_to_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_langs_t = ConvertToDouble(csv[count.GetIncremented()]); 
            newRecord.Ktop_langs_to_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ktop_gat1_t = ConvertToDouble(csv[count.GetIncremented()]); 
            newRecord.Ktop_gat1_to_t = ConvertToDouble(csv[count.GetIncremented()]); 
            newRecord.Ktop_gat2_t = ConvertToDouble(csv[count.GetIncremented()]); 
            newRecord.Ktop_gat2_to_t = ConvertToDouble(csv[count.GetIncremented()]); 
            newRecord.Ktop_gat3_t = ConvertToDouble(csv[count.GetIncremented()]); 
            newRecord.Ktop_gat3_to_t = ConvertToDouble(csv[count.GetIncremented()]); 
            newRecord.Ktop_t = ConvertToDouble(csv[count.GetIncremented()]); 
            newRecord.Ktop_to_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Labda_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Labda_to_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Db_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Bberm_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.LBerm_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Ksi_op_toets_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tana_oploop_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Oploop_t = ConvertToDouble(csv[count.GetIncremented()]);

            newRecord.Constructie_t = ConvertToCrossSectionType(csv[count.GetIncremented()]);
            newRecord.Hs_toets_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tp_toets_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tana_fict_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_beta_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.MWS_dijk_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_g_t_dijk_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_t_o_dijk_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D_Over_dijk_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Score_toplaag_dijk_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.X_s_hoog_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_min_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tan_thetaf_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Cberm_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.C_bovenbeloop_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.C_onv_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.T_belast_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_b_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_sklap_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_sfront_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.X_fimax_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_k_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.B_klap_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_b2p_hoog_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_b2p_steil_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tan_teta_f_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_min2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.X_s_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_wmax_K1Z_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_wmax_K1L_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_wmax_K2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_wmax_HF_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Fi_wmax_SF_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_gtm_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_gtlos_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_havendam_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.MWS_dam_bu_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.MWS_dam_bi_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.H_MWS_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_g_t_dam_bi_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_g_t_dam_bu_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_g_t_dam_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_t_o_dam_bi_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_t_o_dam_bu_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_t_o_dam_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.D_Over_dam_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Score_toplaag_dam_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.I_neer_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.I_op_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Score_filter_eenv_t = ConvertToScoreType(csv[count.GetIncremented()]);
            newRecord.t_bezwijk = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.stability_factor_t = ConvertToDouble(csv[count.GetIncremented()]);
            // dijkbreedte_t has no column here; breedte_kering_t follows stability_factor_t
            // directly.
            newRecord.breedte_kering_t = ConvertToYesNoQuestionMark(csv[count.GetIncremented()]);

            newRecord.T_o_eenvoudig_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.F_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.Tana_t = ConvertToDouble(csv[count.GetIncremented()]);
            // The three iteration columns of the assessment layout are absent, and Eindoordeel_t
            // is not derived, so gebied_i follows E_VGD_ti directly.
            newRecord.E_VGD_ti = ConvertToDouble(csv[count.GetIncremented()]);            
            newRecord.gebied_i = ConvertToAreaType(csv[count.GetIncremented()]);
            newRecord.stormduur_i = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.rho_water_i = ConvertToDouble(csv[count.GetIncremented()]);
            // Same seven ConvertToBool option columns as in the assessment layout; a "?" here
            // aborts the import.
            newRecord.stroming_i = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.afschuif_geavanceerd_i = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.reststerkte_i = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.verklein_periode_i = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.hoogtoetspeil_i = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.golfcondities_i = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.extra_reserve_i = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.meetmethode_breuksteen_i = ConvertToMeetmethodeBreuksteen(csv[count.GetIncremented()]);

            newRecord.IsPBAPresent = ConvertToBool(csv[count.GetIncremented()]);
            newRecord.DeltaPBA = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.EPBA = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.CPBASand = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.CPBAClay = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.CPBAFilter = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.QPBA = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.NuPoissonPBA = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.FactorGradingPBA = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.X1_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.X2_t = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.GLW_i = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.GHW_i = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.h_MP_i = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.htoets_i = ConvertToDouble(csv[count.GetIncremented()]);
            newRecord.u_stroom_i = ConvertToDouble(csv[count.GetIncremented()]);

            // Read all the hydraulic conditions

            WaterLevels levels = new WaterLevels();
            // The hydraulic block has the same shape as in the assessment layout: 72 Hs/Tp/beta
            // columns, one Hsmin, then 8 h values.
            newRecord.HydraulicData = new Dictionary<string, WaterLevels>();

            for (var i = 0; i < 8; i++)
            {
                WaterLevel level = new WaterLevel();
                
                level.Hs = ConvertToDouble(csv[count.GetIncremented()]);
                level.Tp = ConvertToDouble(csv[count.GetIncremented()]);
                level.beta = ConvertToDouble(csv[count.GetIncremented()]);

                levels.Add(level);
            }

            newRecord.Add("columns", levels);

            levels = new WaterLevels();

            for (var i = 0; i < 8; i++)
            {
                WaterLevel level = new WaterLevel();

                level.Hs = ConvertToDouble(csv[count.GetIncremented()]);
                level.Tp = ConvertToDouble(csv[count.GetIncremented()]);
                level.beta = ConvertToDouble(csv[count.GetIncremented()]);

                levels.Add(level);
            }

            newRecord.Add("blocks", levels);

            levels = new WaterLevels();

            for (var i = 0; i < 8; i++)
            {
                WaterLevel level = new WaterLevel();

                level.Hs = ConvertToDouble(csv[count.GetIncremented()]);
                level.Tp = ConvertToDouble(csv[count.GetIncremented()]);
                level.beta = ConvertToDouble(csv[count.GetIncremented()]);

                levels.Add(level);
            }

            newRecord.Add("breuksteen", levels);

            double hsmin = ConvertToDouble(csv[count.GetIncremented()]);

            // Fills h and Hsmin into level i of all three groups, relying on exactly 8 levels per
            // group.
            for (var i = 0; i < 8; i++)
            {
                double h = ConvertToDouble(csv[count.GetIncremented()]);

                var columns = newRecord.HydraulicData["columns"];
                columns.Levels[i].h = h;
                columns.Levels[i].Hsmin = hsmin;

                var blocks = newRecord.HydraulicData["blocks"];
                blocks.Levels[i].h = h;
                blocks.Levels[i].Hsmin = hsmin;

                var breuksteen = newRecord.HydraulicData["breuksteen"];
                breuksteen.Levels[i].h = h;
                breuksteen.Levels[i].Hsmin = hsmin;
            }
            
            // Make 1 ImportDikeBuildTypeData object to avoid repeating the arguments in all methods.
            ImportDikeBuildTypeData importDikeData = new ImportDikeBuildTypeData()
            {
                dijkopbouw = newRecord.Dijkopbouw_ti,
                Bklei = newRecord.Bklei_ti,
                D50klei = newRecord.D50klei_ti,
                D90klei = newRecord.D90klei_ti,
                isToetsing = false,
                Kleikwaliteit_ti = newRecord.Kleikwaliteit_ti,
                UnderLayerTypes = newRecord.Onderlaagtype_ti
            };

            // isToetsing is false for design; otherwise the validation sequence matches the
            // assessment path.
            ImportValidationData newImportData = new ImportValidationData { BlockRevetmentType = newRecord.Typesteenzetting_t };
            ImportValidation.ValidateConfigurationStructureType(importDikeData, newImportData);
            ConfigurationStructureType validatedConfigStructType = newImportData.DikebuildType;
            
            // Receives the validated configuration from the previous call, so the order of the two
            // validations has to stay as it is.
            ImportValidation.ValidateSubSoilTypes(new ImportUnderLayerTypesData()
            {                
                UnderLayerTypes = newRecord.Onderlaagtype_ti,
                Tg_geo1_i = newRecord.Tg_geo1_ti,
                Q_geo1_i = newRecord.Q_geo1_ti,
                H_geo1_i = newRecord.H_geo1_ti,
                B1_i = newRecord.B1_ti,
                D15f1_i = newRecord.D15f1_ti,
                D50f1_i = newRecord.D50f1_ti,
                Nf1_i = newRecord.Nf1_ti,
                DikebuildType = validatedConfigStructType,
                Tg_geo2_i = newRecord.Tg_geo2_ti,
                Q_geo2_i = newRecord.Q_geo2_ti,
                H_geo2_i = newRecord.H_geo2_ti,
                O90_geo2_i = newRecord.O90_geo2_ti,

                Toplayertype = newRecord.Ttoplaagtype_ti,
                D15_PBA = newRecord.D15_PBA_ti,
                D_PBA_ti = newRecord.D_PBA_ti
            }, newImportData);

            List<SubSoilType> underLayers = newImportData.UnderlayerTypes;

            newRecord.IsGeoTextile1Present = DataTypesConverters.IsGeoFirstGeoTextilePresent(underLayers, newRecord.Tg_geo1_ti, newRecord.Q_geo1_ti, newRecord.H_geo1_ti);
            newRecord.IsUpperFilterLayerPresent = DataTypesConverters.IsFilterLayer1Present(underLayers, newRecord.B1_ti, newRecord.D15f1_ti, newRecord.D50f1_ti, newRecord.Nf1_ti);
            newRecord.IsSecondFilterLayerPresent = DataTypesConverters.IsFilterLayer2Present(underLayers, newRecord.B2_ti, newRecord.D15f2_ti, newRecord.D50f2_ti, newRecord.Nf2_ti);
            newRecord.IsGeoTextile2Present = DataTypesConverters.IsGeoSecondGeoTextilePresent(underLayers);
            newRecord.IsGeoTextileVlijlaagPresent = DataTypesConverters.IsBrickLayerPresent(underLayers);
            newRecord.IsClayLayerPresent = DataTypesConverters.IsClayLayerPresent(underLayers);
            // Sand presence again uses the _t gradings and the validated configuration.
            newRecord.IsSandLayerPresent = DataTypesConverters.IsSandLayerPresent(newRecord.D15zand_t, newRecord.D50zand_t, newRecord.D90zand_t, validatedConfigStructType);
            newRecord.IsAsphaltPresent = DataTypesConverters.IsSandAsphaltLayerPresent(underLayers);
            newRecord.IsHolesPresent = newRecord.Gaten_ti || newRecord.Gataantal1_ti > 0;
            newRecord.CrossSectionUserSpecificed = DataTypesConverters.ConvertToCrossSectionType(newRecord.Havendam_ti);
            // The raw configuration and layer list are replaced by the validated ones only after
            // every check above has run.
            newRecord.Dijkopbouw_ti = validatedConfigStructType;
            newRecord.Onderlaagtype_ti = underLayers.ToList();
            newRecord.ImportMessages = newImportData.ImportMessageData.GetMessages().ToList();

            // Same rule as the assessment path: Bklei_ti is used only when asphalt is present and
            // clay is absent.
            newRecord.BSandAsphalt = 0.0;

            if (newRecord.IsAsphaltPresent && !newRecord.IsClayLayerPresent)
                newRecord.BSandAsphalt = newRecord.Bklei_ti;

            return newRecord;
        }

        /// <summary>
        /// Reads all records of the csv file and places them in the data list.
        /// The (new) design data is handled also due to type parameter.
        /// </summary>
        private void ReadData(string fileName, AnalysisType analysisType = AnalysisType.SafetyAssessment)
        {
            // Clearing comes first. If a later step throws, data holds only the rows mapped before
            // the failure, or none when the header check fails. currentRowIndex is left as it was.
            data.Clear();
            // The thread culture is saved here and restored in finally, so the switch to
            // FileCulture does not outlive the call, even when reading throws.
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // First determine the file culture
                FileCulture = CsvReaderUtilities.DetermineCultureForFile(fileName);
                    
                // Change culture for conversion purposes
                Thread.CurrentThread.CurrentCulture = FileCulture;
                // Semicolon-delimited with a header row. The reader takes the header line itself,
                // so csv[0] inside the mappers is the first column of a data row.
                using (var csv = new CsvReader(new StreamReader(fileName), true, ';'))
                {
                    var headerFieldNames = csv.GetFieldHeaders();
                    // Example: a file with 343 header columns passes for SafetyAssessment and
                    // fails for Design, which requires 326. Any count other than the required one
                    // aborts before the first row.
                    if (headerFieldNames.Count() != (analysisType == AnalysisType.Design ? expectedNumberOfHeadersDesign : expectedNumberOfHeadersAssessment))
                    {
                        throw new ApplicationException(String.Format("{0} : {1}", fileName, ResourceManager.GetResourceString("CsvHeaderErrorId")));
                    }

                    // Each record is mapped and appended in file order. A conversion error in any
                    // row stops the loop and propagates, leaving the earlier rows in data.
                    while (csv.ReadNextRecord())
                    {                        
                        var newRecord = CreateRecord(analysisType, csv);                            
                        data.Add(newRecord);
                    }
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = oldCulture;
            }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Flat record with one member per file column plus derived flags. Which members get a
        /// value depends on the layout; a member whose column is absent from the active layout
        /// keeps its type default.
        /// </summary>
        public class ImportOutputFromCsvData
        {
            /// <summary>
            /// Indicator for version 
            /// </summary>
            public int Indicator_t;                                                            
            public string Dijkvak_ti;                                                          
            public int Vlak_ti;                                                                
            public int Dwp_ti;                                                                 
            public double X1_ti;                                                               
            public double X2_ti;                                                               
            /// <summary>
            /// Only the assessment layout fills the two year fields, and only when the cell parses
            /// as an integer.
            /// </summary>
            public int Aanlegjaar_ti;                                                          
            public int Schadejaar_ti;                                                          
            public string Havendam_ti;                                                                 
            public double Beta_dijk_ti;                                                        
            public double Z_bodem_ti;                                                          
            public double Tana_bodem_ti;                                                       
            public double Yl_ti;                                                               
            public double Zl_ti;                                                               
            public double Yr_ti;                                                               
            public double Zr_ti;                                                               
            public double Zo_ti;                                                               
            public double Zb_ti;                                                               
            public double Tana_ti;                                                             
            public double Bsegment_ti;
            public CoverLayerType Ttoplaagtype_ti;
            /// <summary>
            /// After mapping, this holds the validated layer list, not the list parsed from the
            /// cell.
            /// </summary>
            public List<SubSoilType> Onderlaagtype_ti;
            public double D_ti;                                                                
            public double Bblok_ti;                                                            
            public double Lblok_ti;                                                            
            public double Ss_ti;                                                               
            public double Sl_ti;                                                               
            public double Omega_ti;                                                            
            public bool Gaten_ti;                                                              
            public double Gatgrootte1_ti;                                                      
            public int Gataantal1_ti;                                                          
            public double Gatgrootte2_ti;                                                      
            public int Gataantal2_ti;                                                          
            public double Gatgrootte3_ti;                                                      
            public int Gataantal3_ti;                                                          
            public double Opening_ti;                                                          
            public double Rho_ti;                                                              
            public bool Ingewassen_ti;                                                         
            public double D15inwas_ti;                                                         
            public YesNoQuestionMark Geklemd_ti;                                               
            public double D_oneffen_ti;                                                        
            public double D_ingieting_ti;                                                      
            public double b_Breuksteen_ti { get; set; }
            /// <summary>
            /// Filled only by the assessment layout; stays 0 for design records.
            /// </summary>
            public double D_PBA_ti { get; set; }
            public double D15_PBA_ti { get; set; }
            public YesNoQuestionMark ervaring_PBA_ti { get; set; }
            public bool geo1_ti;                                                               
            public bool Geo1_t;
            public double Tg_geo1_ti;                                                          
            public double Q_geo1_ti;                                                           
            public double H_geo1_ti;                                                           
            public double B1_ti;                                                               
            public double D15f1_ti;                                                            
            public double D50f1_ti;                                                            
            public double Nf1_ti;                                                              
            public bool Filter2_ti;                                                            
            public double B2_ti;                                                               
            public double D15f2_ti;                                                            
            public double D50f2_ti;                                                            
            public double Nf2_ti;                                                              
            public double O90_geo2_ti;                                                         
            public double O90_geo2_t;
            public double Tg_geo2_ti;                                                          
            public double Q_geo2_ti;                                                           
            public double H_geo2_ti;                                                           
            /// <summary>
            /// After mapping, this holds the validated configuration from ImportValidation, not the
            /// raw cell value.
            /// </summary>
            public ConfigurationStructureType Dijkopbouw_ti;                                   
            public double Bklei_ti;                                                            
            public ClayQualityType Kleikwaliteit_ti;                                           
            public double D50klei_ti;                                                          
            public double D90klei_ti;                                                          
            public double D15zand_ti;                                                          
            public double D50zand_ti;                                                          
            public double D90zand_ti;                                                          
            public TransitionStructureType Overg_ti;                                           
            public double dijkbreedte_ti { get; set; }
            public YesNoQuestionMark Breedte_kering_ti;                                        
            public ExperienceRemainingTypes Ervaring_afschuiving_ti;                           
            public ExperienceSpacerTypes Ervaring_afstandhouders_ti;                           
            public ExperienceRemainingTypes Ervaring_filter_ti;                                
            public ExperienceTransitionStructureTypes Ervaring_overgang_ti;                    
            public ExperienceRemainingTypes Ervaring_stroming_ti;                              
            public ExperienceRemainingTypes Ervaring_uitspoeling_ti;                           
            /// <summary>
            /// Set to Good for every assessment record and left at its default for design records.
            /// </summary>
            public ExperienceRemainingTypes ervaring_zorgplicht_ti { get; set; }
            /// <summary>
            /// Filled only by the design layout.
            /// </summary>
            public YesNoQuestionMark GoedGetoetst_ti;                                          
            public int Golventabel_ti;                                                         
            public string Opmerkingen_ti;
            public double u_stroom_i { get; set; }
            public double htoets_i { get; set; }
            public double dijkbreedte_t { get; set; }
            public YesNoQuestionMark breedte_kering_t { get; set; }
            public double h_MP_i { get; set; }
            public double safety_factor_residual_strength_t { get; set; }
            public double stability_factor_t { get; set; }
            /// <summary>
            /// GHW_i and GLW_i are forward-filled by their getters when a row's cell was empty.
            /// </summary>
            public double GHW_i;
            public double GLW_i;

            // Output fields

            // Samenvattende gegevens dijkvak
            public double H_GHW_t;                                                             
            public double H_toets_t;                                                           
            public double H_dMWS_t;                                                            
            public double Hs_t;                                                                
            public double Tp_t;                                                                
            public double Beta_t;                                                              
            public double T_copybelast_t;                                                      
            public double U_stroom_t;                                                          
            public ScoreType Score_afschuif_t;                                                 
            public double Bklei_o_t;                                                           
            public ScoreType Score_filter_t;                                                   
            public ScoreType Score_uitspoel_t;                                                 
            public double C_berm_Hs_over_DeltaD_t;                                             
            public double Ksi_t;                                                               
            public BlockRevetmentType Type_eenvoudig_t;                                        
            public double G_t_eenvoudig_t;                                                     
            public ScoreType Score_toplaag_t;                                                  
            public ScoreType Score_stroming_t;                                                 
            public double D_over_t;                                                            
            public ScoreType Score_overgang_t;                                                 
            public double T_restf_t;                                                           
            public double T_restk_t;                                                           
            public ScoreType Score_reststerkte_t;                                              
            public ScoreType Eindscore_t;                                                      
            public DikeManagerJudgementTypes Beheerder_t;                                      
            public string Verschil_t;                                                          
            /// <summary>
            /// Read only in the assessment layout; Eindoordeel_t mirrors it there.
            /// </summary>
            public ScoreType Eindoordeel_steentoets_t;
            public string Fout_t;                                                              
            public string Waarschuwing_t;                                                      
            public bool Hoort_bij_dwp_t;                                                       
            public double Tana_bodem_t;                                                        
            public double Zo_t;                                                                
            public double Zb_t;
            public double Tana_top_rek_t;                                                      
            public double Bsegm_t;                                                             
            public double Yl_t;                                                                
            public double Zl_t;                                                                
            public double Yr_t;                                                                
            public double Zr_t;
            public bool Toetsing_t;                                                            
            public YesNoQuestionMark Geklemd_t;                                                
            public SegmentTypes Segmenttype_t;                                                 
            public double Z_bodem_t;                                                           
            public double Hkr_t;                                                               
            public double Bkruin_t;
            public bool Invoerlogica_t;
            public List<SubSoilType> Onderlaagtype_t;
            public double BBlok_t;                                                             
            public double LBlok_t;                                                             
            public double D_top_rek_t;                                                         
            public double D_to_t;                                                              
            public double Ss_t;                                                                
            public double Sl_t;                                                                
            public double Omega_t;                                                             
            public double Rho_t;                                                               
            public double Delta_t;                                                             
            public double D15inwas_t;                                                          
            public double N_inwas_t;                                                           
            public GroutedType Ingegoten_t;                                                    
            public double Opening_t;                                                           
            public BlockRevetmentType Typesteenzetting_t;                                      
            public double B1_t;                                                                
            public double D50f1_t;                                                             
            public double Nf1_t;                                                               
            public double Af1_t;                                                               
            public double Bf1_t;
	    public double Kf1_t;
            public bool Filter2_t;                                                             
            public double D50f2_t;                                                             
            public double Nf2_t;                                                               
            public double Af2_t;                                                               
            public double Bf2_t;
	    public double Kf2_t;
            public ClayQualityType Kleikwaliteit_t;                                            
            public ConfigurationStructureType Dijkopbouw_t;                                    
            public double D15zand_t;                                                           
            public double D50zand_t;                                                           
            public double D90zand_t;                                                           
            public double Tana_top_rek_veilig_t;                                               
            public double Ktop_stoot_t;                                                        
            public double Ktop_stoot_to_t;                                                     
            public double Ktop_langs_t;                                                        
            public double Ktop_langs_to_t;                                                     
            public double Ktop_gat1_t;                                                         
            public double Ktop_gat1_to_t;                                                      
            public double Ktop_gat2_t;                                                         
            public double Ktop_gat2_to_t;                                                      
            public double Ktop_gat3_t;                                                         
            public double Ktop_gat3_to_t;                                                      
            public double Ktop_t;                                                              
            public double Ktop_to_t;                                                           
            public double Labda_t;                                                             
            public double Labda_to_t;                                                          
            public double Db_t;                                                                
            public double Bberm_t;                                                             
            public double LBerm_t;                                                             
            public double Ksi_op_toets_t;                                                      
            public double Tana_oploop_t;                                                       
            public double Oploop_t;
            public double Bberm_tot_t;
            public CrossSectionType Constructie_t;
            public CrossSectionType CrossSectionUserSpecificed;
            public double Hs_toets_t;                                                          
            public double Tp_toets_t;                                                          
            public double Tana_fict_t;                                                         
            public double F_beta_t;                                                            
            public double MWS_dijk_t;                                                          
            public double F_g_t_dijk_t;                                                        
            public double F_t_o_dijk_t;                                                        
            public double D_Over_dijk_t;                                                       
            public ScoreType Score_toplaag_dijk_t;                                             
            public double X_s_hoog_t;                                                          
            public double Fi_min_t;                                                            
            public double Tan_thetaf_t;                                                        
            public double Cberm_t;                                                             
            public double C_bovenbeloop_t;                                                     
            public double C_onv_t;                                                             
            public double T_belast_t;                                                          
            public double F_b_t;                                                               
            public double F_sklap_t;                                                           
            public double F_sfront_t;                                                          
            public double X_fimax_t;                                                           
            public double Fi_k_t;                                                              
            public double B_klap_t;                                                            
            public double Fi_b2p_hoog_t;                                                       
            public double Fi_b2p_steil_t;                                                      
            public double Tan_teta_f_t;                                                        
            public double Fi_min2_t;                                                           
            public double X_s_t;                                                               
            public double Fi_wmax_K1Z_t;                                                       
            public double Fi_wmax_K1L_t;                                                       
            public double Fi_wmax_K2_t;                                                        
            public double Fi_wmax_HF_t;                                                        
            public double Fi_wmax_SF_t;                                                        
            public double F_gtm_t;                                                             
            public double F_gtlos_t;                                                           
            public double F_havendam_t;                                                        
            public double MWS_dam_bu_t;                                                        
            public double MWS_dam_bi_t;                                                        
            public double H_MWS_t;                                                             
            public double F_g_t_dam_bi_t;                                                      
            public double F_g_t_dam_bu_t;                                                      
            public double F_g_t_dam_t;                                                         
            public double F_t_o_dam_bi_t;                                                      
            public double F_t_o_dam_bu_t;                                                      
            public double F_t_o_dam_t;                                                         
            public double D_Over_dam_t;                                                        
            public ScoreType Score_toplaag_dam_t;                                              
            public double I_neer_t;                                                            
            public double I_op_t;                                                              
            public ScoreType Score_filter_eenv_t;                                              
            public double t_bezwijk;                                                           
            public double T_o_eenvoudig_t;                                                     
            public double F_t;                                                                 
            public double Tana_t;                                                              
            public double E_VGD_ti;                                                            
            public double Sop_iterate_t;                                                       
            public int N_iterate_t;                                                            
            public double Hs_start_iter_t;                                                          
            public ScoreType Eindoordeel_t;
            public AreaNameType gebied_i;
            public double stormduur_i;
            public double rho_water_i;
            public bool stroming_i;
            public bool afschuif_geavanceerd_i;
            public bool reststerkte_i;
            public bool verklein_periode_i;
            public bool hoogtoetspeil_i;
            public bool golfcondities_i;
            public bool extra_reserve_i;
            public MeasuringMethodBreuksteenType meetmethode_breuksteen_i;
            /// <summary>
            /// These two values are filled only by the design layout.
            /// </summary>
            public double D_over_to;
            public double D_over_klei;

            /// <summary>
            /// The presence flags are computed during mapping from the validated layer list and raw
            /// values; no column supplies them.
            /// </summary>
            public bool IsClayLayerPresent;
            public bool IsUpperFilterLayerPresent;
            public bool IsSecondFilterLayerPresent;
            public bool IsGeoTextile1Present;
            public bool IsGeoTextile2Present;
            public bool IsGeoTextileVlijlaagPresent;
            public bool IsAsphaltPresent { get; set; }
            public bool IsHolesPresent;
            public bool IsSandLayerPresent;
            /// <summary>
            /// Nullable, yet each mapper sets it to a value: 0.0 or Bklei_ti.
            /// </summary>
            public System.Nullable<double> BSandAsphalt { get; set; }
            public double X1_t { get; set; }
            public double X2_t { get; set; }

            public double DeltaPBA { get; set; }
            public double EPBA { get; set; }
            public double CPBASand { get; set; }
            public double CPBAClay { get; set; }
            public double CPBAFilter { get; set; }
            public double QPBA { get; set; }
            public double NuPoissonPBA { get; set; }
            public double FactorGradingPBA { get; set; }
            public bool IsPBAPresent { get; set; }

            /// <summary>
            /// After mapping, this holds the keys "columns", "blocks" and "breuksteen", each with 8
            /// levels. It is internal, so code outside this assembly cannot read it.
            /// </summary>
            internal Dictionary<string, ImportOutputFromCsv.WaterLevels> HydraulicData
            {
                get;
                set;
            }

            /// <summary>
            /// Stores any messages that are a result of data import (such as Geo1 or Geo2 validation errors) .
            /// </summary>
            public List<Message> ImportMessages { get; set;}

            /// <summary>
            /// Creates the dictionary on first use and ignores a null group. A key already present
            /// makes Dictionary.Add throw ArgumentException.
            /// </summary>
            internal void Add(string key, WaterLevels waterLevels)
            {
                if (HydraulicData == null)
                {
                    HydraulicData = new Dictionary<string, WaterLevels>();
                }

                if (waterLevels == null)
                {
                    return;
                }

                HydraulicData.Add(key, waterLevels);
            }
        }

        /// <summary>
        /// Ordered levels of one hydraulic group. Position i matches the i-th h column, which is
        /// how the mappers fill h and Hsmin in a second pass.
        /// </summary>
        internal class WaterLevels
        {
            public WaterLevels()
            {
                Levels = new List<WaterLevel>();
            }

            public List<WaterLevel> Levels
            {
                get; set;
            }

            /// <summary>
            /// Rebuilds the list if it was set to null through the public setter, and skips null
            /// entries so the list holds only real levels.
            /// </summary>
            internal void Add(WaterLevel waterLevel)
            {
                if (Levels == null)
                {
                    Levels = new List<WaterLevel>();
                }

                if (waterLevel == null)
                {
                    return;
                }

                Levels.Add(waterLevel);
            }
        }

        /// <summary>
        /// One hydraulic level. Hs, Tp and beta come from the group's own columns, while h and
        /// Hsmin are shared across all three groups and filled afterwards.
        /// </summary>
        internal class WaterLevel
        {
            public double h
            {
                get; set;
            }

            public double Hs
            {
                get; set;
            }

            public double Tp
            {
                get; set;
            }

            public double beta
            {
                get; set;
            }

            public double Hsmin
            {
                get; set;
            }            
        }
        #endregion
    }
}
