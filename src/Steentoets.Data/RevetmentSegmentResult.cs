/*
 * Holds the outcome of assessing one revetment segment: scores, intermediate calculation values,
 * and log and validation messages, all set through plain properties. Alongside these are many
 * read-only properties that reach through the attached RevetmentSegment to its cover layer,
 * filter, geotextile, clay and sand layers, cross-section, hydraulic condition and geometry. The
 * segment is given at construction and kept in a field excluded from serialization, and Copy gives
 * a clone the same segment. Many read-through getters report a double.MinValue input as
 * InvalidValues.CInvalid and report an absent layer as 0. Score getters apply
 * CorrectScoreForDesign, and their Corrected variants add ScoreMapping, both driven by the
 * segment's analysis type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steentoets.Data.Specifications;
using Steentoets.Infrastructure;
using Steentoets.Specification;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
    /// <summary>
    /// The class is serializable but the segment reference below is excluded from serialization, so
    /// a serialized result carries its own values but not its segment; Copy assigns the segment to
    /// the clone explicitly.
    /// </summary>
    [Serializable]
    [Specification(typeof(BlockThreeOrSix))]
    public class RevetmentSegmentResult : IParamContextData
    {
        /// <summary>
        /// Only a few members test this field for null: IsGrouted, the cover-layer checks, the hole
        /// counts, DepthGroutingCoverLayer, ThicknessBreuksteenLayer and the safety-factor slope
        /// angle. Every other read-through property throws NullReferenceException when there is no
        /// segment.
        /// </summary>
        [NonSerialized]
        private RevetmentSegment _revetmentSegment;

        /// <summary>
        /// Backing fields for scores whose getters apply CorrectScoreForDesign. Of these, only
        /// scoreCoverLayer can be read back raw, through ScoreCoverLayer.
        /// </summary>
        private ScoreType scoreCircleSlipFailure;
        private ScoreType scoreFilter;
        private ScoreType scoreWashOut;
        private ScoreType scoreCoverLayer;
        private ScoreType scoreFlow;
        private ScoreType finalScore;

        /// <summary>
        /// Walks from the segment through cross-section, area and area info with no null checks on
        /// the way.
        /// </summary>
        public bool IsProbabilistic
        {
            get { return _revetmentSegment.ParentCrossSectionInfo.ParentArea.AreaInfo.IsProbabilistic; }
        }

        /// <summary>
        /// May stay null; ValidationMessagesCount and GetValidationMessage treat null as having no
        /// messages.
        /// </summary>
        public List<ValidationResult> ValidationResults { get; set; }

        /// <summary>
        /// These lists are created lazily by AddLogMessages and stay null until then. Count,
        /// GetLogMessage and RemoveMessage tolerate null, but GetLogMessages hands the null back to
        /// the caller.
        /// </summary>
        public List<LogMessage> LogMessageWarnings { get; set; }
        public List<LogMessage> LogMessageErrors { get; set; }
        public List<LogMessage> LogMessageInfo { get; set; }

        /// <summary>
        /// The setter is private, so the segment is fixed at construction and is only assigned
        /// again on the clone inside Copy.
        /// </summary>
        public RevetmentSegment RevetmentSegment
        {
            get { return _revetmentSegment; }
            private set { _revetmentSegment = value; }
        }

        /// <summary>
        /// Row numbers are passed straight through from the segment.
        /// </summary>
        public int ExcelRowNumber
        {
            get { return _revetmentSegment.ExcelRowNumber; }
        }

        public int StartCrossSectionRowNumber
        {
            get { return _revetmentSegment.StartCrossSectionRowNumber; }
        }

        public int EndCrossSectionRowNumber
        {
            get { return _revetmentSegment.EndCrossSectionRowNumber; }
        }

        public double SopIterate { get; set; }

        /// <summary>
        /// Appends the messages to the stored list for the given type and creates that list on
        /// first use. An empty input returns before anything is created, so a type that has never
        /// received messages keeps a null list. A null input throws from Any. A type other than
        /// Error, Warning and Info matches no case and its messages are dropped. AddRange does not
        /// filter duplicates, so adding the same messages twice stores them twice.
        /// </summary>
        public void AddLogMessages(IEnumerable<LogMessage> list, LogMessageType type)
        {
            if (!list.Any())
            {
                return;
            }

            switch (type)
            {
                case LogMessageType.Error:
                    if (LogMessageErrors == null)
                    {
                        LogMessageErrors = new List<LogMessage>();
                    }

                    LogMessageErrors.AddRange(list);
                    break;

                case LogMessageType.Warning:
                    if (LogMessageWarnings == null)
                    {
                        LogMessageWarnings = new List<LogMessage>();
                    }

                    LogMessageWarnings.AddRange(list);
                    break;

                case LogMessageType.Info:
                    if (LogMessageInfo == null)
                    {
                        LogMessageInfo = new List<LogMessage>();
                    }

                    LogMessageInfo.AddRange(list);
                    break;
            }
        }

        /// <summary>
        /// Uses the stored block density rho and the water density from
        /// RevetmentSegment.DensityWater(); RelativeDensity exposes the same value.
        /// </summary>
        public double GetDeltaa()
        {
            return GetDeltaa(rho, RevetmentSegment.DensityWater());
        }
        
        /// <summary>
        /// A non-positive block density returns 0, so rho left at its default of 0 gives 0.
        /// Otherwise the relative density from GeneralCalculationFunctions is floored at 0.01: a
        /// helper result of 0.004 comes back as 0.01, while 1.25 stays 1.25.
        /// </summary>
        public double GetDeltaa(double rhoValue, double rhoWaterValue)
        {
            if (rhoValue <= 0)
            {
                return 0;
            }

            return Math.Max(0.01, GeneralCalculationFunctions.GetRelativeDensity(rhoValue, rhoWaterValue));
        }

        /// <summary>
        /// Returns the neutral factor 1.0 when the cover layer has no CoverLayerData, otherwise the
        /// segment's own factor. GetCoverLayer() itself is dereferenced before the check, so it
        /// must not return null.
        /// </summary>
        public double GetSafetyFactorResidualStrength()
        {
            if (RevetmentSegment.GetCoverLayer().CoverLayerData == null)
            {
                return 1.0d;
            }

            return RevetmentSegment.SafetyFactorResidualStrength();
        }

        /// <summary>
        /// Uses the same 1.0 fallback as GetSafetyFactorResidualStrength, here for the stability
        /// factor.
        /// </summary>
        public double GetStabilityFactor()
        {
            if (RevetmentSegment.GetCoverLayer().CoverLayerData == null)
            {
                return 1.0d;
            }

            return RevetmentSegment.StabilityFactor();
        }

        /// <summary>
        /// In a Design analysis the score is returned unchanged. For any other analysis type it
        /// collapses to two outcomes: Good, Sufficient and Nvt become Stabiel; Insufficient,
        /// NotGood, Advanced, Doubtful, NotSet and UnknownDesign become NietStabiel; GrasToets,
        /// CheckZ2P and Unknown pass through as they are. Mapping twice is not stable: Stabiel and
        /// NietStabiel are not among the cases and come out as NotSet.
        /// </summary>
        internal ScoreType ScoreMapping(ScoreType scoreIn, AnalysisType analysisType)
        {
            if (analysisType == AnalysisType.Design)
            {
                return scoreIn;
            }

            switch (scoreIn)
            {
                case ScoreType.Good:
                case ScoreType.Sufficient:
                case ScoreType.Nvt:
                    return ScoreType.Stabiel;

                case ScoreType.Insufficient:
                case ScoreType.NotGood:
                case ScoreType.Advanced:
                case ScoreType.Doubtful:
                case ScoreType.NotSet:
                case ScoreType.UnknownDesign:
                    return ScoreType.NietStabiel;

                case ScoreType.GrasToets:
                    return ScoreType.GrasToets;

                case ScoreType.CheckZ2P:
                    return ScoreType.CheckZ2P;

                case ScoreType.Unknown:
                    return ScoreType.Unknown;
            }

            // Reached for every score value that none of the cases above lists.
            return ScoreType.NotSet;
        }

        /// <summary>
        /// Read from the area info. GetDeltaa() does not use this property; it takes its water
        /// density from RevetmentSegment.DensityWater().
        /// </summary>
        public double DensityWater => RevetmentSegment.ParentCrossSectionInfo.ParentArea.AreaInfo.DensityWater;

        public YesNoQuestionMark IsWidthDikeLarger150 => RevetmentSegment.ParentCrossSectionInfo.IsWidthDikeLarger150;

        public double BetaDikeNormal { get; set; }

        /// <summary>
        /// These cover-layer pass-throughs assume that both GetCoverLayer() and its CoverLayerData
        /// are non-null. Unlike the factor getters they have no fallback, and they return values
        /// raw, without the double.MinValue mapping.
        /// </summary>
        public double ThicknessCoverLayer =>
            RevetmentSegment.GetCoverLayer().CoverLayerData.ThicknessCoverLayer;

        public double BlockWidth =>
            RevetmentSegment.GetCoverLayer().CoverLayerData.BlockWidth;

        public double BlockLength =>
            RevetmentSegment.GetCoverLayer().CoverLayerData.BlockLength;

        public double WidthJointsPerpendicularWaterLine =>
            RevetmentSegment.GetCoverLayer().CoverLayerData.WidthJointsPerpendicularWaterLine;

        public double WidthJointsParallelWaterLine =>
            RevetmentSegment.GetCoverLayer().CoverLayerData.WidthJointsParallelWaterLine;

        public double RelativeOpenArea =>
            RevetmentSegment.GetCoverLayer().CoverLayerData.RelativeOpenArea;

        /// <summary>
        /// The block density is the stored rho set by the calculation, not a value from the
        /// cover-layer data.
        /// </summary>
        public double DensityBlock => rho;

        public double Opening =>
            RevetmentSegment.GetCoverLayer().CoverLayerData.Opening;

        public bool WithJointFilling => RevetmentSegment.GetCoverLayer().CoverLayerData.WithJointFilling;

        public double D15JointFilling =>
            RevetmentSegment.GetCoverLayer().CoverLayerData.D15JointFilling;

        public YesNoQuestionMark IsBlockInteractionGood =>
            RevetmentSegment.GetCoverLayer().CoverLayerData.IsBlockInteractionGood;

        /// <summary>
        /// A double.MinValue input marks an unset value and is reported as InvalidValues.CInvalid.
        /// The 1e-10 tolerance acts as an equality test, because any other double lies far from
        /// double.MinValue; for 0.5 the difference is about 1.8e308.
        /// </summary>
        public double UnevenessSurfaceBreakwater
        {
            get
            {
                var value = RevetmentSegment.GetCoverLayer().CoverLayerData.UnevenessSurfaceBreakwater;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }
        }

        /// <summary>
        /// Applies the same sentinel mapping to the segment's grouting depth. Any exception thrown
        /// while reading it also yields CInvalid instead of propagating, so a null segment gives
        /// CInvalid here.
        /// </summary>
        public double DepthGroutingCoverLayer
        {
            get
            {
                try
                {
                    var value = RevetmentSegment.DepthGrouting;
                    if (Math.Abs(value - double.MinValue) < 0.0000000001)
                    {
                        value = InvalidValues.CInvalid;
                    }

                    return value;
                }
                catch (Exception)
                {
                    return InvalidValues.CInvalid;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern for ThicknessBreuksteenLayer: a double.MinValue value or any
        /// exception gives CInvalid.
        /// </summary>
        public double ThicknessBreuksteenLayer
        {
            get
            {
                try
                {
                    var value = RevetmentSegment.ThicknessBreuksteenLayer;
                    if (Math.Abs(value - double.MinValue) < 0.0000000001)
                    {
                        value = InvalidValues.CInvalid;
                    }

                    return value;
                }
                catch (Exception)
                {
                    return InvalidValues.CInvalid;
                }
            }
        }

        /// <summary>
        /// A settable value seeded by Initialization from DepthGroutingCoverLayer. Later changes on
        /// the segment do not show up here unless something assigns it again.
        /// </summary>
        public double DepthGrouting { get; set; }

        /// <summary>
        /// The first geotextile layer supplies the values between cover layer and filter, and each
        /// reads 0 when that layer is absent. These values are returned raw, without the
        /// double.MinValue mapping used for the filter layers.
        /// </summary>
        public bool IsFirstGeoTextileLayerPresent => RevetmentSegment.GetFirstGeoTextileLayer() != null;

        public double ThicknessGeoTextileCoverLayerFilter => GetThicknessGeoTextileCoverLayerFilter();

        private double GetThicknessGeoTextileCoverLayerFilter()
        {
            return IsFirstGeoTextileLayerPresent ? RevetmentSegment.GetFirstGeoTextileLayer().GeoTextileData.Thickness : 0;
        }

        public double PressureHeadDifferenceGeoTextileCoverLayerFilter => GetPressureHeadDifferenceGeoTextileCoverLayerFilter();

        private double GetPressureHeadDifferenceGeoTextileCoverLayerFilter()
        {
            return IsFirstGeoTextileLayerPresent ? RevetmentSegment.GetFirstGeoTextileLayer().GeoTextileData.PressureHeadDifference : 0;
        }

        public double DischargeGeoTextileCoverLayerFilter => GetDischargeGeoTextileCoverLayerFilter();

        private double GetDischargeGeoTextileCoverLayerFilter()
        {
            return IsFirstGeoTextileLayerPresent ? RevetmentSegment.GetFirstGeoTextileLayer().GeoTextileData.Discharge : 0;
        }

        /// <summary>
        /// The upper filter getters share one rule: with no upper filter layer they return 0, and
        /// with one present a double.MinValue value becomes CInvalid. So 0 means the layer is
        /// absent and CInvalid means the layer is present but this value is unset.
        /// </summary>
        public bool IsUpperFilterLayerPresent =>
            RevetmentSegment.GetUpperFilterLayer() != null;

        public double ThicknessUpperFilterLayer => GetThicknessUpperFilterLayer();

        /// <summary>
        /// The layer is looked up twice, once by IsUpperFilterLayerPresent and once to read the
        /// value, so both lookups must yield the same layer.
        /// </summary>
        private double GetThicknessUpperFilterLayer()
        {
            if (IsUpperFilterLayerPresent)
            {
                var value = RevetmentSegment.GetUpperFilterLayer().SoilData.ThicknessFilterLayer;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }

            return 0;
        }

        public double D15UpperFilter => GetD15UpperFilter();

        public double D50UpperFilter => GetD50UpperFilter();

        public double PorosityUpperFilter => GetPorosityUpperFilter();

        public double LinearResistanceUpperFilter => GetLinearResistanceUpperFilter();

        public double QuadraticResistanceUpperFilter =>GetQuadraticResistanceUpperFilter();

        public double PermeabilityUpperFilter => GetPermeabilityUpperFilter();

        /// <summary>
        /// Grain sizes follow the shared rule: 0 when there is no upper filter layer, CInvalid for
        /// a double.MinValue value.
        /// </summary>
        private double GetD15UpperFilter()
        {
            if (IsUpperFilterLayerPresent)
            {
                var value = RevetmentSegment.GetUpperFilterLayer().SoilData.D15;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }

            return 0;
        }

        private double GetD50UpperFilter()
        {
            if (IsUpperFilterLayerPresent)
            {
                var value = RevetmentSegment.GetUpperFilterLayer().SoilData.D50;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }

            return 0;
        }

        /// <summary>
        /// Porosity is the one upper filter value returned as stored, without the double.MinValue
        /// mapping the others receive.
        /// </summary>
        private double GetPorosityUpperFilter()
        {
            return IsUpperFilterLayerPresent ? RevetmentSegment.GetUpperFilterLayer().SoilData.Porosity : 0;
        }

        /// <summary>
        /// Af, Bf and Kf of the upper filter layer are exposed as linear resistance, quadratic
        /// resistance and permeability, each with the absent-gives-0 and sentinel-gives-CInvalid
        /// rule.
        /// </summary>
        private double GetLinearResistanceUpperFilter()
        {
            if (IsUpperFilterLayerPresent)
            {
                var value = RevetmentSegment.GetUpperFilterLayer().SoilData.Af;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }

            return 0;
        }

        private double GetQuadraticResistanceUpperFilter()
        {
            if (IsUpperFilterLayerPresent)
            {
                var value = RevetmentSegment.GetUpperFilterLayer().SoilData.Bf;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }

            return 0;
        }

        private double GetPermeabilityUpperFilter()
        {
            if (IsUpperFilterLayerPresent)
            {
                var value = RevetmentSegment.GetUpperFilterLayer().SoilData.Kf;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }

            return 0;
        }

        /// <summary>
        /// The second filter layer follows the same rule, absent gives 0 and double.MinValue gives
        /// CInvalid, for all of its values.
        /// </summary>
        public bool IsSecondFilterLayerPresent =>
            RevetmentSegment.GetSecondFilterLayer() != null;

        public double ThicknessSecondFilterLayer => GetThicknessSecondFilterLayer();

        private double GetThicknessSecondFilterLayer()
        {
            if (IsSecondFilterLayerPresent)
            {
                var value = RevetmentSegment.GetSecondFilterLayer().SoilData.ThicknessFilterLayer;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }

            return 0;
        }

        public double D15SecondFilterLayer => GetD15SecondFilterLayer();

        public double D50SecondFilterLayer => GetD50SecondFilterLayer();

        public double PorositySecondFilterLayer => GetPorositySecondFilterLayer();

        public double LinearResistanceSecondFilter => GetLinearResistanceSecondFilter();

        public double QuadraticResistanceSecondFilter => GetQuadraticResistanceSecondFilter();

        public double PermeabilitySecondFilter => GetPermeabilitySecondFilter();

        private double GetD15SecondFilterLayer()
        {
            if (IsSecondFilterLayerPresent)
            {
                var value = RevetmentSegment.GetSecondFilterLayer().SoilData.D15;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }

            return 0;
        }

        private double GetD50SecondFilterLayer()
        {
            if (IsSecondFilterLayerPresent)
            {
                var value = RevetmentSegment.GetSecondFilterLayer().SoilData.D50;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }

            return 0;
        }

        /// <summary>
        /// Unlike the upper filter, the porosity of the second filter layer goes through the
        /// sentinel mapping.
        /// </summary>
        private double GetPorositySecondFilterLayer()
        {
            if (IsSecondFilterLayerPresent)
            {
                var value = RevetmentSegment.GetSecondFilterLayer().SoilData.Porosity;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }

            return 0;
        }

        /// <summary>
        /// Af, Bf and Kf of the second filter layer are exposed under the same names as for the
        /// upper filter, with the Second suffix.
        /// </summary>
        private double GetLinearResistanceSecondFilter()
        {
            if (IsSecondFilterLayerPresent)
            {
                var value = RevetmentSegment.GetSecondFilterLayer().SoilData.Af;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }

            return 0;
        }

        private double GetQuadraticResistanceSecondFilter()
        {
            if (IsSecondFilterLayerPresent)
            {
                var value = RevetmentSegment.GetSecondFilterLayer().SoilData.Bf;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }

            return 0;
        }

        private double GetPermeabilitySecondFilter()
        {
            if (IsSecondFilterLayerPresent)
            {
                var value = RevetmentSegment.GetSecondFilterLayer().SoilData.Kf;
                if (Math.Abs(value - double.MinValue) < 0.0000000001)
                {
                    value = InvalidValues.CInvalid;
                }

                return value;
            }

            return 0;
        }

        /// <summary>
        /// The second geotextile layer supplies the sub-soil values; they are 0 when it is absent
        /// and raw when it is present.
        /// </summary>
        public bool IsSecondGeoTextileLayerPresent => RevetmentSegment.GetSecondGeoTextileLayer() != null;

        public double ThicknessGeoTextileSubSoil => GetThicknessGeoTextileSubSoil();

        private double GetThicknessGeoTextileSubSoil()
        {
            return IsSecondGeoTextileLayerPresent ? RevetmentSegment.GetSecondGeoTextileLayer().GeoTextileData.Thickness : 0;
        }

        public double PressureHeadDifferenceGeoTextileSubSoil => GetPressureHeadDifferenceGeoTextileSubSoil();

        private double GetPressureHeadDifferenceGeoTextileSubSoil()
        {
            return IsSecondGeoTextileLayerPresent ? RevetmentSegment.GetSecondGeoTextileLayer().GeoTextileData.PressureHeadDifference : 0;
        }

        public double DischargeGeoTextileSubSoil => GetDischargeGeoTextileSubSoil();

        private double GetDischargeGeoTextileSubSoil()
        {
            return IsSecondGeoTextileLayerPresent ? RevetmentSegment.GetSecondGeoTextileLayer().GeoTextileData.Discharge : 0;
        }

        public double O90GeoTextileSubSoil => GetO90GeoTextileSubSoil();

        /// <summary>
        /// Prefers the second geotextile layer's O90 and falls back to the first; with neither
        /// layer present it is 0. For example, only a first layer with O90 0.2 gives 0.2, and when
        /// both layers are present the second's value is always used.
        /// </summary>
        private double GetO90GeoTextileSubSoil()
        {
            if (IsSecondGeoTextileLayerPresent)
            {
                return RevetmentSegment.GetSecondGeoTextileLayer().GeoTextileData.O90;
            }
            else if (IsFirstGeoTextileLayerPresent)
            {
                return RevetmentSegment.GetFirstGeoTextileLayer().GeoTextileData.O90;
            }

            return 0;
        }

        public bool IsSandAsphaltLayerPresent =>
            RevetmentSegment.GetSandAsphaltLayer() != null;

        public bool IsClayLayerPresent => RevetmentSegment.GetClayLayer() != null;

        public ClayQualityType ClayQuality => GetClayQuality();

        /// <summary>
        /// A clay layer's own quality takes precedence. Without one, a sand-asphalt layer counts as
        /// GOOD, and with neither layer the S value is returned.
        /// </summary>
        private ClayQualityType GetClayQuality()
        {
            if (IsClayLayerPresent)
            {
                return RevetmentSegment.GetClayLayer().SoilData.ClayQuality;
            }

            return IsSandAsphaltLayerPresent ? ClayQualityType.GOOD : ClayQualityType.S;
        }

        public ConfigurationStructureType ConfigurationStructure => GetConfigurationStructure();

        private ConfigurationStructureType GetConfigurationStructure()
        {
            return RevetmentSegment.ConfigurationStructure;
        }

        public double ThicknessClay => GetThicknessClay();

        /// <summary>
        /// Uses the clay layer's thickness when present, otherwise the sand-asphalt layer's B,
        /// otherwise 0. D50Clay and D90Clay have no sand-asphalt fallback and give 0 whenever there
        /// is no clay layer.
        /// </summary>
        private double GetThicknessClay()
        {
            if (IsClayLayerPresent)
            {
                return RevetmentSegment.GetClayLayer().ThicknessClay;
            }

            return IsSandAsphaltLayerPresent ? RevetmentSegment.GetSandAsphaltLayer().B : 0;
        }

        public double D50Clay => GetD50Clay();

        private double GetD50Clay()
        {
            return IsClayLayerPresent ? RevetmentSegment.GetClayLayer().SoilData.D50 : 0;
        }

        public double D90Clay => GetD90Clay();

        private double GetD90Clay()
        {
            return IsClayLayerPresent ? RevetmentSegment.GetClayLayer().SoilData.D90 : 0;
        }

        /// <summary>
        /// Sand grain sizes are read raw from the sand layer and are 0 when it is absent.
        /// </summary>
        public bool IsSandLayerPresent =>
            RevetmentSegment.GetSandLayer() != null;

        public double D15Sand => GetD15Sand();

        public double D50Sand => GetD50Sand();

        public double D90Sand => GetD90Sand();

        private double GetD15Sand()
        {
            return IsSandLayerPresent ? RevetmentSegment.GetSandLayer().SoilData.D15 : 0;
        }

        private double GetD50Sand()
        {
            return IsSandLayerPresent ? RevetmentSegment.GetSandLayer().SoilData.D50 : 0;
        }

        private double GetD90Sand()
        {
            return IsSandLayerPresent ? RevetmentSegment.GetSandLayer().SoilData.D90 : 0;
        }

        /// <summary>
        /// Returns CInvalid when the cross-section has no hydraulic condition. For a lake area the
        /// lake level from the hydraulic condition replaces the average high water level; on that
        /// path the IsAreaLake() result passed along is always true.
        /// </summary>
        public double AverageHighWaterLevel
        {
            get
            {
                if (RevetmentSegment.ParentCrossSectionInfo.HydraulicCondition == null)
                {
                    return InvalidValues.CInvalid;
                }

                if (RevetmentSegment.IsAreaLake())
                {
                    return RevetmentSegment.ParentCrossSectionInfo.HydraulicCondition.GetLakeLevel(RevetmentSegment.IsAreaLake());
                }

                return RevetmentSegment.ParentCrossSectionInfo.HydraulicCondition.AverageHighWaterLevel;
            }
        }

        /// <summary>
        /// Returns CInvalid when the cross-section has no hydraulic condition.
        /// </summary>
        public double NormativeWaterLevel
        {
            get
            {
                if (RevetmentSegment.ParentCrossSectionInfo.HydraulicCondition == null)
                {
                    return InvalidValues.CInvalid;
                }

                return RevetmentSegment.ParentCrossSectionInfo.HydraulicCondition.NormativeWaterLevel;
            }
        }

        /// <summary>
        /// Takes the lower of the stored hMWS and the normative level, so hMWS 3.2 with a normative
        /// level of 2.8 gives 2.8. When the hydraulic condition is missing, the CInvalid sentinel
        /// takes part in Math.Min like any other number.
        /// </summary>
        public double DecisiveWaterLevel
        {
            get
            {
                return Math.Min(hMWS, NormativeWaterLevel);
            }
        }

        /// <summary>
        /// The wave height is looked up at DecisiveWaterLevel for the segment's hydraulic scenario
        /// type, so it changes whenever hMWS is set. It is CInvalid when there is no hydraulic
        /// condition.
        /// </summary>
        public double HsAtHydraulicCondition => RevetmentSegment.ParentCrossSectionInfo.HydraulicCondition == null ? InvalidValues.CInvalid : RevetmentSegment.ParentCrossSectionInfo.HydraulicCondition.GetSignificantWaveHeight(
           RevetmentSegment.GetHydraulicScenarioType(), DecisiveWaterLevel);

        /// <summary>
        /// The peak period is looked up the same way as HsAtHydraulicCondition, at the same
        /// decisive level.
        /// </summary>
        public double TpAtHydraulicCondition => RevetmentSegment.ParentCrossSectionInfo.HydraulicCondition == null ? InvalidValues.CInvalid : RevetmentSegment.ParentCrossSectionInfo.HydraulicCondition.GetPeakPeriod(
            RevetmentSegment.GetHydraulicScenarioType(), DecisiveWaterLevel);

        public double Beta { get; set; }

        /// <summary>
        /// An alias for t_belast, which Initialization sets to CInvalid.
        /// </summary>
        public double TimeLoadDuration => t_belast;

        /// <summary>
        /// Returns CInvalid when the cross-section has no hydraulic condition.
        /// </summary>
        public double FlowVelocity
        {
            get
            {
                return RevetmentSegment.ParentCrossSectionInfo.HydraulicCondition == null
                    ? InvalidValues.CInvalid
                    : RevetmentSegment.ParentCrossSectionInfo.HydraulicCondition.FlowVelocity;
            }
        }

        /// <summary>
        /// A missing cross-section gives false; a present one must also have a parent area and area
        /// info.
        /// </summary>
        public bool IncludeFlow => RevetmentSegment.ParentCrossSectionInfo == null ? false : RevetmentSegment.ParentCrossSectionInfo.ParentArea.AreaInfo.IncludeFlowValidation;

        /// <summary>
        /// The getter applies CorrectScoreForDesign, so in a Design analysis a stored Advanced or
        /// Insufficient reads back as NotGood. The setter stores the value unchanged.
        /// </summary>
        public ScoreType ScoreSlipCircleFailure
        {
            get { return CorrectScoreForDesign(scoreCircleSlipFailure); }
            set { scoreCircleSlipFailure = value; }
        }

        /// <summary>
        /// Applies the design correction first, then ScoreMapping: a stored Insufficient reads
        /// NotGood in a Design analysis and NietStabiel in any other.
        /// </summary>
        public ScoreType ScoreSlipCircleFailureCorrected =>
            ScoreMapping(ScoreSlipCircleFailure, RevetmentSegment.GetAnalysisType());

        public double ThicknessClaySurplus { get; set; }

        public ScoreType ScoreFilter
        {
            get { return CorrectScoreForDesign(scoreFilter); }
            set { scoreFilter = value; }
        }

        public ScoreType ScoreFilterCorrected => ScoreMapping(ScoreFilter, RevetmentSegment.GetAnalysisType());

        public ScoreType ScoreWashout
        {
            get { return CorrectScoreForDesign(scoreWashOut); }
            set { scoreWashOut = value; }
        }

        public ScoreType ScoreWashoutCorrected => ScoreMapping(ScoreWashout, RevetmentSegment.GetAnalysisType());

        public ScoreType ScoreTransportDetail { get; set; }

        public double CBermHsOverDeltaD { get; set; }

        public double HsOverDeltaD { get; set; }

        public double Ksi { get; set; }

        public BlockRevetmentType BlockRevetmentType => RevetmentSegment.BlockRevetmentType;

        public double GTStabilityParameter => f_g_t_eenvoudig;

        /// <summary>
        /// Unlike the other stored scores, this getter returns the value uncorrected;
        /// ScoreCoverLayerDesign adds the design correction. score_toplaag_dam and
        /// ScoreCoverLayerDike read this raw value.
        /// </summary>
        public ScoreType ScoreCoverLayer
        {
            get { return scoreCoverLayer; }
            set { scoreCoverLayer = value; }
        }

        public ScoreType ScoreCoverLayerDesign => CorrectScoreForDesign(ScoreCoverLayer);

        /// <summary>
        /// Chains through ScoreCoverLayerDesign so the cover-layer result is corrected the same way
        /// as the other Corrected scores.
        /// </summary>
        public ScoreType ScoreCoverLayerCorrected => ScoreMapping(ScoreCoverLayerDesign, RevetmentSegment.GetAnalysisType());

        public ScoreType ScoreFlow
        {
            get { return CorrectScoreForDesign(scoreFlow); }
            set { scoreFlow = value; }
        }

        public ScoreType ScoreFlowCorrected => ScoreMapping(ScoreFlow, RevetmentSegment.GetAnalysisType());

        public double DOver { get; set; }

        /// <summary>
        /// Defined only in a Design analysis with DOver set; otherwise it is CInvalid. The starting
        /// thickness is DPBA for top layer code 35 or for a cover layer with PBA overlay, and
        /// ThicknessCoverLayer otherwise; DOver is subtracted from it. For example, thickness 0.30
        /// with DOver 0.05 gives 0.25. DOver starts as CInvalid in Initialization, so the result
        /// stays CInvalid until a calculation sets it.
        /// </summary>
        public double DMinDesign
        {
            get
            {
                if (RevetmentSegment.GetAnalysisType() == AnalysisType.Design)
                {
                    if (!DOver.Equals(InvalidValues.CInvalid))
                    {
                        if (RevetmentSegment.GetTopLayerCode() == 35 || RevetmentSegment.HasCoverLayerMaterialPBAOverlaging())
                        {
                            return DPBA - DOver;
                        }

                        return ThicknessCoverLayer - DOver;
                    }
                }

                return InvalidValues.CInvalid;
            }
        }

        /// <summary>
        /// This is an auto-property without CorrectScoreForDesign, so its Corrected variant applies
        /// only ScoreMapping, and a stored Insufficient stays Insufficient in a Design analysis.
        /// ScoreResidualStrength and FinalJudgement behave the same way.
        /// </summary>
        public ScoreType ScoreTransitionStructure { get; set; }

        public ScoreType ScoreTransitionStructureCorrected =>
           ScoreMapping(ScoreTransitionStructure, RevetmentSegment.GetAnalysisType());

        public double TimeResidualStrengthFilter { get; set; }

        public double TimeResidualStrengthClay { get; set; }

        public ScoreType ScoreResidualStrength { get; set; }

        public ScoreType ScoreResidualStrengthCorrected =>
           ScoreMapping(ScoreResidualStrength, RevetmentSegment.GetAnalysisType());

        /// <summary>
        /// The getter applies the design correction, like the slip-circle, filter, washout and flow
        /// scores.
        /// </summary>
        public ScoreType FinalScore
        {
            get { return CorrectScoreForDesign(finalScore); }
            set { finalScore = value; }
        }

        public ScoreType FinalScoreCorrected => ScoreMapping(FinalScore, RevetmentSegment.GetAnalysisType());

        public string VerschilScoreBeheerder { get; set; }

        public DikeManagerJudgementTypes DikeManagerJudgement =>
            RevetmentSegment.DikeManagerJudgement;

        /// <summary>
        /// Stored raw; EindJudgementCorrected applies only ScoreMapping to it.
        /// </summary>
        public ScoreType FinalJudgement { get; set; }

        public ScoreType EindJudgementCorrected => ScoreMapping(FinalJudgement, RevetmentSegment.GetAnalysisType());
        
        /// <summary>
        /// The cross-section, geometry and segment-type values below are direct pass-throughs with
        /// no null handling.
        /// </summary>
        public double SlopeForShore => RevetmentSegment.ParentCrossSectionInfo.SlopeForShore;

        public double LowerBoundary => RevetmentSegment.Geometry.LowerBoundary;

        public double UpperBoundary => RevetmentSegment.Geometry.UpperBoundary;

        public double TangentSlopeAngle => RevetmentSegment.Geometry.TangentSlopeAngle;

        public double WidthRelevantBlock => RevetmentSegment.Geometry.WidthRelevantBlock;

        public double yl => RevetmentSegment.Geometry.Yl;

        public double zl => RevetmentSegment.Geometry.Zl;

        public double yr => RevetmentSegment.Geometry.Yr;

        public double zr => RevetmentSegment.Geometry.Zr;

        public SegmentTypes SegmentType => RevetmentSegment.SegmentType;

        public double LevelToeDike => RevetmentSegment.ParentCrossSectionInfo.LevelToeDike;

        public double CrestHeight => RevetmentSegment.ParentCrossSectionInfo.CrestHeight;

        public double CrestWidth => RevetmentSegment.ParentCrossSectionInfo.CrestWidth;

        /// <summary>
        /// Comes from the revetment profile and is re-read from it on every access.
        /// </summary>
        public IEnumerable<SubSoilType> SubSoilType => RevetmentSegment.RevetmentProfile.GetSubSoilTypes();

        /// <summary>
        /// A fixed 1.5 times d_top_rek, so 0.2 gives 0.3.
        /// </summary>
        public double d_to => 1.5 * d_top_rek;

        /// <summary>
        /// Returns false when there is no segment, otherwise the segment's answer. GroutedType
        /// below has no such guard.
        /// </summary>
        public bool IsGrouted()
        {
            return RevetmentSegment == null ? false : RevetmentSegment.IsGrouted();
        }

        public GroutedType GroutedType => RevetmentSegment.GroutedType();

        public double PorosityJointFilling => RevetmentSegment.GetCoverLayer().CoverLayerData.PorosityJointFilling;

        /// <summary>
        /// The linearized permeabilities map double.MinValue to CInvalid like the filter values,
        /// but they have no guard for a missing cover layer or CoverLayerData.
        /// </summary>
        public double LinearizedPermeabilityJointPerpendicularDikeAxis
        {
            get
            {
                var value = RevetmentSegment.GetCoverLayer().CoverLayerData.KTopStoot;
                return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
            }
        }

        public double LinearizedPermeabilityJointPerpendicularDikeAxisEnlargedCoverLayerThickness
        {
            get
            {
                var value = RevetmentSegment.GetCoverLayer().CoverLayerData.KTopStootTo;
                return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
            }
        }

        public double LinearizedPermeabilityJointParallelDikeAxis
        {
            get
            {
                var value = RevetmentSegment.GetCoverLayer().CoverLayerData.KTopLangs;
                return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
            }
        }

        public double LinearizedPermeabilityJointParallelDikeAxisEnlargedCoverLayerThickness
        {
            get
            {
                var value = RevetmentSegment.GetCoverLayer().CoverLayerData.KTopLangsTo;
                return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
            }
        }

        public double LinearizedPermeabilityCoverLayer
        {
            get
            {
                var value = RevetmentSegment.GetCoverLayer().CoverLayerData.KTop;
                return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
            }
        }

        public double LinearizedPermeabilityCoverLayerEnlargedCoverLayerThickness
        {
            get
            {
                var value = RevetmentSegment.GetCoverLayer().CoverLayerData.KTopTo;
                return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
            }
        }

        public bool AnyHoles => RevetmentSegment.GetCoverLayer().CoverLayerData.HolesPresent();

        /// <summary>
        /// Permeability of the hole at index 0. Without holes it is 0. With holes, a null from
        /// GetHole gives 0 through the null-conditional and coalesce, and a double.MinValue value
        /// gives CInvalid.
        /// </summary>
        public double LinearizedPermeabilityHoleOne
        {
            get
            {
                var value = 0.0;
                if (RevetmentSegment.GetCoverLayer().CoverLayerData.HolesPresent())
                {
                    var hole = RevetmentSegment.GetCoverLayer().CoverLayerData.GetHole(0);
                    value = hole?.KTopGat ?? 0;
                    return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
                }
                else
                {
                    return value;
                }
            }
        }

        /// <summary>
        /// Uses the same rules as LinearizedPermeabilityHoleOne, but reads KTopGatTo for the
        /// enlarged cover-layer thickness.
        /// </summary>
        public double LinearizedPermeabilityHoleOneEnlargedCoverLayerThickness
        {
            get
            {
                var value = 0.0;
                if (RevetmentSegment.GetCoverLayer().CoverLayerData.HolesPresent())
                {
                    var hole = RevetmentSegment.GetCoverLayer().CoverLayerData.GetHole(0);
                    value = hole?.KTopGatTo ?? 0;
                    return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
                }
                else
                {
                    return value;
                }
            }
        }

        /// <summary>
        /// Second hole at index 1; if GetHole(1) returns null the result is 0, even though holes
        /// are present.
        /// </summary>
        public double LinearizedPermeabilityHoleTwo
        {
            get
            {
                var value = 0.0;
                if (RevetmentSegment.GetCoverLayer().CoverLayerData.HolesPresent())
                {
                    var hole = RevetmentSegment.GetCoverLayer().CoverLayerData.GetHole(1);
                    value = hole?.KTopGat ?? 0;
                    return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
                }
                else
                {
                    return value;
                }
            }
        }

        public double LinearizedPermeabilityHoleTwoEnlargedCoverLayerThickness
        {
            get
            {
                var value = 0.0;
                if (RevetmentSegment.GetCoverLayer().CoverLayerData.HolesPresent())
                {
                    var hole = RevetmentSegment.GetCoverLayer().CoverLayerData.GetHole(1);
                    value = hole?.KTopGatTo ?? 0;
                    return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
                }
                else
                {
                    return value;
                }
            }
        }

        /// <summary>
        /// Third hole at index 2, with the same 0 and CInvalid rules as the first two.
        /// </summary>
        public double LinearizedPermeabilityHoleThree
        {
            get
            {
                var value = 0.0;
                if (RevetmentSegment.GetCoverLayer().CoverLayerData.HolesPresent())
                {
                    var hole = RevetmentSegment.GetCoverLayer().CoverLayerData.GetHole(2);
                    value = hole?.KTopGat ?? 0;
                    return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
                }
                else
                {
                    return value;
                }
            }
        }

        public double LinearizedPermeabilityHoleThreeEnlargedCoverLayerThickness
        {
            get
            {
                var value = 0.0;
                if (RevetmentSegment.GetCoverLayer().CoverLayerData.HolesPresent())
                {
                    var hole = RevetmentSegment.GetCoverLayer().CoverLayerData.GetHole(2);
                    value = hole?.KTopGatTo ?? 0;
                    return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
                }
                else
                {
                    return value;
                }
            }
        }

        /// <summary>
        /// Maps double.MinValue to CInvalid, like the other cover-layer values that can be unset.
        /// </summary>
        public double LeakageLength
        {
            get
            {
                var value = RevetmentSegment.GetCoverLayer().CoverLayerData.LeakageLength;
                return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
            }
        }

        public double LeakageLengthEnlargedCoverLayerThickness
        {
            get
            {
                var value = RevetmentSegment.GetCoverLayer().CoverLayerData.LeakageLengthEnlargedCoverLayerThickness;
                return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
            }
        }

        public double db { get; set; }

        public double Bberm { get; set; }

        public double db_to { get; set; }

        public double Bberm_to { get; set; }

        /// <summary>
        /// The runup values are passed through from the segment. ksi_op_toets comes from the
        /// segment, while KsiOp further down is a separate settable value.
        /// </summary>
        public double dbRunup => RevetmentSegment.dbRunup;

        public double BBermRunup => RevetmentSegment.BBermRunup;

        public double LBermRunup => RevetmentSegment.LBermRunup;

        public double ksi_op_toets => RevetmentSegment.ksi_op_toets;

        public double TanaRunup => RevetmentSegment.TanaRunup;

        public double RunupZTwoProcent => RevetmentSegment.RunupZTwoProcent;

        public CrossSectionType CrossSectionType => RevetmentSegment.CrossSectionType;

        public double SignificantWaveHeightAtNormativeLevel => RevetmentSegment.SignificantWaveHeightAtNormativeLevel;

        public double PeakPeriodAtNormativeLevel => RevetmentSegment.PeakPeriodAtNormativeLevel;

        public double TangentSlopeAngleFictitious { get; set; }

        public double Fbeta { get; set; }

        /// <summary>
        /// The _dijk values are hidden as CInvalid for a breakwater cross-section and otherwise
        /// show hMWS, f_g_t_eenvoudig, f_t_o_eenvoudig and DOver respectively.
        /// </summary>
        public double MWS_dijk => CrossSectionType == CrossSectionType.Breakwater ? InvalidValues.CInvalid : hMWS;

        public double f_g_t_dijk => CrossSectionType == CrossSectionType.Breakwater ? InvalidValues.CInvalid : f_g_t_eenvoudig;

        public double f_t_o_dijk => CrossSectionType == CrossSectionType.Breakwater ? InvalidValues.CInvalid : f_t_o_eenvoudig;

        public double d_over_dijk => CrossSectionType == CrossSectionType.Breakwater ? InvalidValues.CInvalid : DOver;

        /// <summary>
        /// Intermediate values set by the calculation; Initialization starts most of them at
        /// CInvalid so an unfilled value can be recognised.
        /// </summary>
        public double Bberm_tot { get; set; }

        public double CBerm { get; set; }

        public double x_s_hoog { get; set; }

        public double phi_min { get; set; }

        public double tan_theta_f { get; set; }

        public double C_bovenbeloop { get; set; }

        public double C_onv { get; set; }

        public double t_belast { get; set; }

        public double z_belast { get; set; }

        public double f_b { get; set; }

        public double f_sklap { get; set; }

        public double f_sfront { get; set; }

        // ReSharper disable once InconsistentNaming
        public GolfKlapIData GolfklapI { get; set; }

        /// <summary>
        /// The wave-impact and front data objects are set from outside; while one is null, the
        /// properties that read from it return CInvalid.
        /// </summary>
        public GolfKlapIIData GolfKapII { get; set; }

        public HoogStijghoogteFrontData HoogStijghoogteFront { get; set; }

        public SteilStijghoogteFrontData SteilStijghoogteFront { get; set; }

        // ReSharper disable once InconsistentNaming
        public double x_fimax => GolfklapI?.x_fimax ?? InvalidValues.CInvalid;

        /// <summary>
        /// Reads from GolfklapI with null-conditional and coalesce, giving CInvalid while it is
        /// null.
        /// </summary>
        public double Fi_k => GolfklapI?.fi_k ?? InvalidValues.CInvalid;

        public double B_klap => GolfklapI?.B_klap50p ?? InvalidValues.CInvalid;

        /// <summary>
        /// Uses an explicit null test with the same outcome as the coalescing getters above it.
        /// </summary>
        public double Fi_wmax_K1Z
        {
            get
            {
                var result = InvalidValues.CInvalid;
                if (GolfklapI != null)
                {
                    result = GolfklapI.Fi_wmax_K1Z;
                }

                return result;
            }
        }

        public double Fi_wmax_K1L
        {
            get
            {
                var result = InvalidValues.CInvalid;
                if (GolfklapI != null)
                {
                    result = GolfklapI.Fi_wmax_K1L;
                }

                return result;
            }
        }

        /// <summary>
        /// Reads from GolfKapII, not GolfklapI; it is CInvalid while GolfKapII is null.
        /// </summary>
        public double Fi_wmax_K2
        {
            get
            {
                var result = InvalidValues.CInvalid;
                if (GolfKapII != null)
                {
                    result = GolfKapII.Fi_wmax_K2;
                }

                return result;
            }
        }

        /// <summary>
        /// Reads from the high-front data; both values are CInvalid while HoogStijghoogteFront is
        /// null.
        /// </summary>
        public double Phi_b2p_hoog
        {
            get
            {
                var result = InvalidValues.CInvalid;
                if (HoogStijghoogteFront != null)
                {
                    result = HoogStijghoogteFront.Fi_b2p;
                }

                return result;
            }
        }

        public double Fi_wmax_HF
        {
            get
            {
                var result = InvalidValues.CInvalid;
                if (HoogStijghoogteFront != null)
                {
                    result = HoogStijghoogteFront.Fi_wmax_HF;
                }

                return result;
            }
        }

        /// <summary>
        /// Reads from the steep-front data. tan_teta_f below comes from this object, whereas
        /// tan_theta_f further up is a separate settable value initialised to CInvalid.
        /// </summary>
        public double Fi_b2p_steil
        {
            get
            {
                var result = InvalidValues.CInvalid;
                if (SteilStijghoogteFront != null)
                {
                    result = SteilStijghoogteFront.Fi_b2p;
                }

                return result;
            }
        }

        public double tan_teta_f
        {
            get
            {
                var result = InvalidValues.CInvalid;
                if (SteilStijghoogteFront != null)
                {
                    result = SteilStijghoogteFront.tan_thetaf;
                }

                return result;
            }
        }

        public double Fi_min2
        {
            get
            {
                var result = InvalidValues.CInvalid;
                if (SteilStijghoogteFront != null)
                {
                    result = SteilStijghoogteFront.fi_min;
                }

                return result;
            }
        }

        /// <summary>
        /// x_s comes from the steep-front data; x_s_hoog is a separate settable value.
        /// </summary>
        public double x_s
        {
            get
            {
                var result = InvalidValues.CInvalid;
                if (SteilStijghoogteFront != null)
                {
                    result = SteilStijghoogteFront.x_s;
                }

                return result;
            }
        }

        public double Fi_wmax_SF
        {
            get
            {
                var result = InvalidValues.CInvalid;
                if (SteilStijghoogteFront != null)
                {
                    result = SteilStijghoogteFront.Fi_wmax_SF;
                }

                return result;
            }
        }

        public double f_gtm { get; set; }

        public double f_gtlos { get; set; }

        public double f_havendam { get; set; }

        /// <summary>
        /// For a breakwater, picks the outer or inner variant by ZijdeType; any other cross-section
        /// gives CInvalid. With ZijdeType still Unkown from Initialization the inner variant is
        /// chosen, and it also gives CInvalid because the side is not InnerSlope.
        /// </summary>
        public double MWS_dam
        {
            get
            {
                if (CrossSectionType == CrossSectionType.Breakwater)
                {
                    return ZijdeType == SlopeType.OuterSlope ? MWS_dam_bu : MWS_dam_bi;
                }

                return InvalidValues.CInvalid;
            }
        }

        /// <summary>
        /// Shows hMWS only for a breakwater on the outer slope, and MWS_dam_bi does the same for
        /// the inner slope. Everything else is CInvalid, so at most one of the two carries a value.
        /// </summary>
        public double MWS_dam_bu => CrossSectionType != CrossSectionType.Breakwater || ZijdeType != SlopeType.OuterSlope ? InvalidValues.CInvalid : hMWS;

        public double MWS_dam_bi => CrossSectionType != CrossSectionType.Breakwater ||
                                            (ZijdeType != SlopeType.InnerSlope) ? InvalidValues.CInvalid : hMWS;

        /// <summary>
        /// The f_g_t split follows the same breakwater and slope-side rule as the MWS values.
        /// </summary>
        public double f_g_t_dam_bi => CrossSectionType != CrossSectionType.Breakwater ||
                                      (ZijdeType != SlopeType.InnerSlope) ? InvalidValues.CInvalid : f_g_t_eenvoudig;

        public double f_g_t_dam_bu => CrossSectionType != CrossSectionType.Breakwater ||
                                      (ZijdeType != SlopeType.OuterSlope) ? InvalidValues.CInvalid : f_g_t_eenvoudig;

        /// <summary>
        /// Chooses between the two f_g_t variants exactly as MWS_dam does.
        /// </summary>
        public double f_g_t_dam
        {
            get
            {
                if (CrossSectionType == CrossSectionType.Breakwater)
                {
                    return ZijdeType == SlopeType.OuterSlope ? f_g_t_dam_bu : f_g_t_dam_bi;
                }

                return InvalidValues.CInvalid;
            }
        }

        /// <summary>
        /// The f_t_o split follows the same breakwater and slope-side rule, and f_t_o_dam chooses
        /// between the variants the same way.
        /// </summary>
        public double f_t_o_dam_bi => CrossSectionType != CrossSectionType.Breakwater ||
                                      (ZijdeType != SlopeType.InnerSlope) ? InvalidValues.CInvalid : f_t_o_eenvoudig;

        public double f_t_o_dam_bu => CrossSectionType != CrossSectionType.Breakwater ||
                                      (ZijdeType != SlopeType.OuterSlope) ? InvalidValues.CInvalid : f_t_o_eenvoudig;

        public double f_t_o_dam
        {
            get
            {
                if (CrossSectionType == CrossSectionType.Breakwater)
                {
                    return ZijdeType == SlopeType.OuterSlope ? f_t_o_dam_bu : f_t_o_dam_bi;
                }

                return InvalidValues.CInvalid;
            }
        }

        /// <summary>
        /// Returns DOver for a breakwater regardless of slope side and CInvalid otherwise, the
        /// complement of d_over_dijk.
        /// </summary>
        public double D_Over_dam
        {
            get
            {
                if (CrossSectionType == CrossSectionType.Breakwater)
                {
                    return DOver;
                }

                return InvalidValues.CInvalid;
            }
        }

        /// <summary>
        /// Returns the raw ScoreCoverLayer for a breakwater and Nvt otherwise. ScoreCoverLayerDike
        /// splits the other way, giving Unknown for a breakwater.
        /// </summary>
        public ScoreType score_toplaag_dam
        {
            get
            {
                if (CrossSectionType == CrossSectionType.Breakwater)
                {
                    return ScoreCoverLayer;
                }

                return ScoreType.Nvt;
            }
        }

        public double i_neer { get; set; }

        public double i_op { get; set; }

        /// <summary>
        /// An alias for ScoreFilterEenvoudig.
        /// </summary>
        public ScoreType ScoreFilterSimplifiedAssessment => ScoreFilterEenvoudig;

        public double TimeToFailure { get; set; }

        public double TOStabilityParameter => f_t_o_eenvoudig;

        public double F { get; set; }

        /// <summary>
        /// Maps double.MinValue to CInvalid; there is no guard for a missing cover layer.
        /// </summary>
        public double ResultVGDMeasurement
        {
            get
            {
                var value = RevetmentSegment.GetCoverLayer().CoverLayerData.ResultVGDMeasurement;
                return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;
            }
        }

        public ScoreType ScoreCoverLayerDike => CrossSectionType != CrossSectionType.Breakwater ? ScoreCoverLayer : ScoreType.Unknown;

        /// <summary>
        /// The experience values require the segment's Experience object to be non-null.
        /// </summary>
        public ExperienceRemainingTypes ScoreExperienceFlow => RevetmentSegment.Experience.Flow;

        public ExperienceRemainingTypes ScoreExperienceFilter => RevetmentSegment.Experience.Filter;

        public ExperienceRemainingTypes ScoreExperienceWashout => RevetmentSegment.Experience.Washout;

        public ExperienceTransitionStructureTypes ScoreExperienceTransitionStructure => RevetmentSegment.Experience.TransitionStructure;

        public ExperienceRemainingTypes ScoreExperienceSlipCircleFailure => RevetmentSegment.Experience.SlipCircleFailure;

        public ExperienceSpacerTypes ScoreExperienceSpacers => RevetmentSegment.Experience.Spacers;

        public ScoreType ScoreFilterEenvoudig { get; set; }

        /// <summary>
        /// The stored level that drives DecisiveWaterLevel, and through it the wave height and
        /// period at the hydraulic condition, as well as the MWS outputs.
        /// </summary>
        public double hMWS { get; set; }

        public double Hs { get; set; }

        public double Tp { get; set; }

        public double f_t_o_eenvoudig { get; set; }

        /// <summary>
        /// The block density used by GetDeltaa() and exposed as DensityBlock; a non-positive value
        /// makes the relative density 0.
        /// </summary>
        public double rho { get; set; }

        public double FgtStabiliteitLosBlok { get; set; }

        public bool BerekenKlemmingStabiliteitLosBlok { get; set; }

        public double FgtRestSterkte { get; set; }

        public bool BerekenKlemmingRestSterkte { get; set; }

        public double Z_overgangb0b1 { get; set; }

        public double Z_bb { get; set; }

        public double Z_berm { get; set; }

        public double FgtTermCStabiliteitLosBlok { get; set; }

        /// <summary>
        /// Returns CInvalid when there is no segment or no safety factors. Otherwise the safety
        /// factors are applied to the geometry's tangent slope angle as the cover-layer slope
        /// parameter under the segment's analysis type, and a double.MinValue result becomes
        /// CInvalid.
        /// </summary>
        public double TangentSlopeAngleIncludingSafetyFactor
        {
            get
            {
                if (RevetmentSegment == null)
                {
                    return InvalidValues.CInvalid;
                }

                if (RevetmentSegment.GetSafetyFactors() == null)
                {
                    return InvalidValues.CInvalid;
                }

                var value = RevetmentSegment.GetSafetyFactors().Apply(RevetmentSegment.Geometry.TangentSlopeAngle, SafetyFactorParameterTypes.CoverLayerSlope, RevetmentSegment.GetAnalysisType());
                return Math.Abs(value - double.MinValue) < 0.0000000001 ? InvalidValues.CInvalid : value;

            }
        }

        public double hc { get; set; }

        public double FgtStabiliteitIngegotenSteenZetting { get; set; }

        public double DOverStabiliteitIngegotenSteenZetting { get; set; }

        public double DOverBlackBox { get; set; }

        public double FgtBlackBox { get; set; }

        public double FtoBlackBox { get; set; }

        public ScoreType ScoreOneffenheden { get; set; }

        public ScoreType ScoreStabiliteitIngegotenSteenZetting { get; set; }

        public ScoreType ScoreBlackBox { get; set; }

        public double d_top_rek { get; set; }

        public double DPBA { get; set; }

        public double Zo { get; set; }

        public double Zb { get; set; }

        /// <summary>
        /// Both geo-layer default values are passed through from the segment.
        /// </summary>
        public bool AreDefaultsSetGeoLayer => RevetmentSegment.AreDefaultsSetGeoLayer;

        public string DefaultsMessageGeoLayer => RevetmentSegment.DefaultsMessageGeoLayer;

        public ScoreType ScoreSteenzettingBelast { get; set; }

        public ScoreType ScoreTwijfelOnvoldoende { get; set; }

        public ScoreType ScoreMinimaleToplaagDikte { get; set; }

        public double FgtSteenZettingBelast { get; set; }

        public double FtoSteenZettingBelast { get; set; }

        public bool KsiIndicator { get; set; }

        public double FgtToets { get; set; }

        public double FgtToetsKsi { get; set; }

        public double DOverMinimaleToplaagDikte { get; set; }

        public double c_beta { get; set; }

        public double c_diep { get; set; }

        public double cH { get; set; }

        public double fgt_min { get; set; }

        public double KsiOp { get; set; }

        public double FgtKlemming { get; set; }

        /// <summary>
        /// The slope side that routes the breakwater _dam values to their outer or inner variant;
        /// Initialization sets it to Unkown.
        /// </summary>
        public SlopeType ZijdeType { get; set; }

        /// <summary>
        /// Passed through from the cross-section, with no null guard.
        /// </summary>
        public bool ApplyAboveToetsPeilCriteria => RevetmentSegment.ParentCrossSectionInfo.ApplyAboveNormativeWaterLevelCriteria;

        public ScoreType ScoreD { get; set; }

        public ScoreType ScoreDto { get; set; }

        public double DOverWaves { get; set; }

        public double f_g_t_eenvoudig { get; set; }

        /// <summary>
        /// The same value as GetDeltaa(), recomputed from rho on every read.
        /// </summary>
        public double RelativeDensity => GetDeltaa();

        public string GetSubSoilNames()
        {
            return RevetmentSegment.GetSubSoilNames();
        }

        /// <summary>
        /// Clones this result through ObjectCopier and then assigns this instance's segment to the
        /// clone, so both results read through the same RevetmentSegment object.
        /// </summary>
        public RevetmentSegmentResult Copy()
        {
            var copy = ObjectCopier.Clone(this);
            copy.RevetmentSegment = RevetmentSegment;
            return copy;
        }

        /// <summary>
        /// Copies the state of source onto this instance through ObjectCopier.CopyTo, the reverse
        /// direction of Copy().
        /// </summary>
        public void Copy(RevetmentSegmentResult source)
        {
            ObjectCopier.CopyTo(source, this);
        }

        public void Synchronize(RevetmentCoverLayerData source)
        {
        }

        /// <summary>
        /// The top layer code, returned as a double.
        /// </summary>
        public double CoverLayerId => RevetmentSegment.GetTopLayerCode();

        /// <summary>
        /// Returns false when there is no segment or no cover layer; otherwise the cover-layer
        /// material decides. CoverLayerData and the material are dereferenced without a check here,
        /// unlike in IsCoverLayerSuitableForSafetyAssessment.
        /// </summary>
        public bool IsCoverLayerColumn()
        {
            if (RevetmentSegment == null)
            {
                return false;
            }

            return _revetmentSegment.GetCoverLayer() != null && RevetmentSegment.GetCoverLayer().CoverLayerData.CoverLayerMaterial.IsCoverLayerColumn();
        }

        public bool IsCoverLayerHydraulicTypeColumn()
        {
            if (RevetmentSegment == null)
            {
                return false;
            }

            return _revetmentSegment.GetCoverLayer() != null && RevetmentSegment.GetCoverLayer().CoverLayerData.CoverLayerMaterial.IsCoverLayerHydraulicTypeColumn();
        }

        public bool IsSafetyAssessment => RevetmentSegment.GetAnalysisType() == AnalysisType.SafetyAssessment;

        /// <summary>
        /// Also returns false when the cover-layer material is null, which the two column checks
        /// above do not test.
        /// </summary>
        public bool IsCoverLayerSuitableForSafetyAssessment()
        {
            if (RevetmentSegment == null)
            {
                return false;
            }

            return _revetmentSegment.GetCoverLayer() != null
                   && RevetmentSegment.GetCoverLayer().CoverLayerData.CoverLayerMaterial != null
                   && RevetmentSegment.GetCoverLayer().CoverLayerData.CoverLayerMaterial.IsCoverLayerSuitableForSafetyAssessment();
        }

        /// <summary>
        /// Returns 0 when there is no segment; GetTotalNumberHoles follows the same rule.
        /// </summary>
        public double GetHoleArea()
        {
            if (_revetmentSegment == null)
            {
                return 0;
            }

            return _revetmentSegment.GetHolesArea();
        }

        public int GetTotalNumberHoles()
        {
            if (_revetmentSegment == null)
            {
                return 0;
            }

            return _revetmentSegment.GetTotalNumberHoles();
        }

        /// <summary>
        /// Counts the results of one type; a null list counts as 0.
        /// </summary>
        public int ValidationMessagesCount(ValidationResultType type)
        {
            return ValidationResults?.Count(msg => msg.MessageType == type) ?? 0;
        }

        /// <summary>
        /// messageID indexes only the messages of the requested type, in list order. For example,
        /// with results Error A, Warning B, Error C, asking for Error with ID 1 gives C's text. A
        /// negative or out-of-range ID, or a type with no messages, gives an empty string.
        /// </summary>
        public string GetValidationMessage(int messageID, ValidationResultType type)
        {
            if (ValidationMessagesCount(type) == 0)
            {
                return string.Empty;
            }

            if (messageID < 0 || messageID >= ValidationMessagesCount(type))
            {
                return string.Empty;
            }

            var messages = ValidationResults.Where(msg => msg.MessageType == type)
                .ToArray();
            return !messages.Any() ? "" : messages[messageID].Text;
        }

        /// <summary>
        /// Starts from an empty list so any type other than the three known ones counts 0. A list
        /// still null because no messages of that type were ever added also counts 0.
        /// </summary>
        public int Count(LogMessageType messageType)
        {
            var messages = new List<LogMessage>();
            switch (messageType)
            {
                case LogMessageType.Warning:
                    messages = LogMessageWarnings;
                    break;

                case LogMessageType.Error:
                    messages = LogMessageErrors;
                    break;

                case LogMessageType.Info:
                    messages = LogMessageInfo;
                    break;
            }

            return messages?.Count ?? 0;
        }

        
        /// <summary>
        /// Removes every message of that type whose Description equals the text exactly, using
        /// ordinal, case-sensitive string equality. Any other type only touches a throwaway empty
        /// list, and a null list is skipped.
        /// </summary>
        internal void RemoveMessage(LogMessageType messageType, string message)
        {
            var messages = new List<LogMessage>();
            switch (messageType)
            {
                case LogMessageType.Warning:
                    messages = LogMessageWarnings;
                    break;

                case LogMessageType.Error:
                    messages = LogMessageErrors;
                    break;

                case LogMessageType.Info:
                    messages = LogMessageInfo;
                    break;
            }

            messages?.RemoveAll(x => x.Description.Equals(message));
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that changes it changes this result's
        /// messages. It is null for a known type that has never received messages; any other type
        /// gets a fresh empty list.
        /// </summary>
        public List<LogMessage> GetLogMessages(LogMessageType messageType)
        {
            switch (messageType)
            {
                case LogMessageType.Warning:
                    return LogMessageWarnings;

                case LogMessageType.Error:
                    return LogMessageErrors;

                case LogMessageType.Info:
                    return LogMessageInfo;
            }

            return new List<LogMessage>();
        }

        /// <summary>
        /// messageID is range-checked against Count first, so the indexing below only runs on a
        /// non-null list of a known type. For example, ID 0 with two warnings stored gives the
        /// first warning's Description.
        /// </summary>
        public string GetLogMessage(LogMessageType messageType, int messageID)
        {
            if (Count(messageType) == 0)
            {
                return string.Empty;
            }

            if (messageID < 0 || messageID >= Count(messageType))
            {
                return string.Empty;
            }

            var messages = new List<LogMessage>();
            switch (messageType)
            {

                case LogMessageType.Warning:
                    messages = LogMessageWarnings;
                    break;

                case LogMessageType.Error:
                    messages = LogMessageErrors;
                    break;

                case LogMessageType.Info:
                    messages = LogMessageInfo;
                    break;
            }
            return messages[messageID].Description;
        }

        /// <summary>
        /// Acts only in a Design analysis and only on Advanced and Insufficient, which both become
        /// NotGood. All other scores, and every score under other analysis types, pass through
        /// unchanged.
        /// </summary>
        internal ScoreType CorrectScoreForDesign(ScoreType scoreType)
        {
            if (RevetmentSegment.GetAnalysisType() == AnalysisType.Design)
            {
                if (scoreType == ScoreType.Advanced || scoreType == ScoreType.Insufficient)
                {
                    return ScoreType.NotGood;
                }
            }
            return scoreType;
        }

        /// <summary>
        /// Puts the calculation outputs into their unset state: DOver variants and intermediate
        /// values become CInvalid, f_g_t_eenvoudig becomes FgtInvalid, f_t_o_eenvoudig becomes 99,
        /// the cover-layer score becomes NotSet and the slope side becomes Unkown. Members not
        /// listed keep their defaults; for example, rho stays 0, so GetDeltaa() gives 0 until rho
        /// is set.
        /// </summary>
        private void Initialization()
        {
            DOver = InvalidValues.CInvalid;
            DOverWaves = InvalidValues.CInvalid;
            DOverBlackBox = InvalidValues.CInvalid;
            DOverStabiliteitIngegotenSteenZetting = InvalidValues.CInvalid;
            DOverMinimaleToplaagDikte = InvalidValues.CInvalid;

            f_g_t_eenvoudig = InvalidValues.FgtInvalid;
            f_t_o_eenvoudig = 99;
            ScoreCoverLayer = ScoreType.NotSet;

            f_gtlos = InvalidValues.CInvalid;
            f_gtm = InvalidValues.CInvalid;
            t_belast = InvalidValues.CInvalid;
            z_belast = InvalidValues.CInvalid;
            ZijdeType = SlopeType.Unkown;

            x_s_hoog = InvalidValues.CInvalid;
            phi_min = InvalidValues.CInvalid;
            tan_theta_f = InvalidValues.CInvalid;
            f_b = InvalidValues.CInvalid;
            f_sfront = InvalidValues.CInvalid;
            f_sklap = InvalidValues.CInvalid;

            f_gtm = InvalidValues.CInvalid;
            f_gtlos = InvalidValues.CInvalid;
            f_havendam = InvalidValues.CInvalid;

            Bberm_tot = InvalidValues.CInvalid;
            C_bovenbeloop = InvalidValues.CInvalid;
            CBerm = InvalidValues.CInvalid;

            C_onv = InvalidValues.CInvalid;
            BerekenKlemmingRestSterkte = false;

            i_neer = InvalidValues.CInvalid;
            i_op = InvalidValues.CInvalid;
            // Reads from the segment, so the segment must be assigned before Initialization runs.
            // DepthGroutingCoverLayer turns any failure into CInvalid rather than throwing.
            DepthGrouting = DepthGroutingCoverLayer;
        }

        /// <summary>
        /// Builds a result on a new empty RevetmentSegment. The chained constructor has already run
        /// Initialization, and this call runs it a second time on the same segment.
        /// </summary>
        public RevetmentSegmentResult()
            : this(new RevetmentSegment())
        {
            Initialization();
        }

        /// <summary>
        /// Assigns the segment first so that the last step of Initialization can read the grouting
        /// depth from it. A null segment is accepted here, and DepthGrouting then becomes CInvalid
        /// because the exception is caught.
        /// </summary>
        public RevetmentSegmentResult(RevetmentSegment segment)
        {
            RevetmentSegment = segment;
            Initialization();
        }
    }
}
