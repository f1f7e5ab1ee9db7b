/*
 * Models one dike cross-section for revetment assessment. It holds scalar inputs such as
 * coordinates, toe level, shore slope and dike normal, an ordered list of revetment segments it
 * owns, and the hydraulic condition that supplies water levels, wave heights, periods and angles.
 * The nullable setters replace null or invalid input with a default and log an info message
 * through the log appender, which is pushed to the segments held at that moment and to the
 * hydraulic condition. CalculateConstructionFeatures classifies the segments in a fixed order and
 * fills the crest and berm lists that later steps read. The geometric queries walk the segment
 * list by position and by the horizontal coordinate Yl, and Validation collects per-segment,
 * geometry and attribute-based results into one list.
 */
namespace Steentoets.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Specification;
    using Specification.Validation;

    using Steentoets.Data.Specifications;
    using Steentoets.Infrastructure;

    /// <summary>
    /// Implements ILogAppender so that the appender assigned here reaches the segments and the
    /// hydraulic condition through SetLogAppender.
    /// </summary>
    [Serializable]
    public class RevetmentCrossSectionInfo : ILogAppender
    {
        #region Fields

        private const string DefaultName = "Example CrossSection";
        private const double DefaultCoordinateX = 0.0;
        private const double DefaultCoordinateY = 0.0;
        private const double DefaultSlopeForShore = 0.01;
        /// <summary>
        /// Double.MaxValue serves as the "not given" marker for the toe level. DetermineZBodem only
        /// derives a level while zbodem still equals it, and the GetMin/Max...ActiveSegment and
        /// GetMinZoOfSelectedSegmentTypes queries return it when nothing matches.
        /// </summary>
        private const double DefaultLevelToeDike = Double.MaxValue;
        /// <summary>
        /// Used when the beta input is null, and returned by Beta() when there is no hydraulic
        /// condition or the requested scenario has no sets.
        /// </summary>
        private const double DefaultBetaDikeNormal = 1.0e30;
        private const YesNoQuestionMark DefaultIsWidthDikeLarger150 = YesNoQuestionMark.No;
        private const HydraulicCondition DefaultHydraulicCondition = null;
        private const List<RevetmentSegment> DefaultEmptyList = null;
        private const int DefaultCrossSectionNumber = 0;
        private const bool DefaultApplyLowerPeriodCriteria = true;
        private const bool DefaultApplyAboveNormativeWaterLevelCriteria = false;
        /// <summary>
        /// The three lists below are filled by the DetermineSegmentType steps in segment-list
        /// order. DetermineSeaSideBermSegmentType reads crests[0], DetermineLandSideBermSegmentType
        /// reads the last crest, and DetermineRemainingSegmentType reads the first and last entries
        /// of each berm list.
        /// </summary>
        private readonly IList<RevetmentSegment> binnenberms = new List<RevetmentSegment>();
        private readonly IList<RevetmentSegment> buitenberms = new List<RevetmentSegment>();
        private readonly IList<RevetmentSegment> crests = new List<RevetmentSegment>();
        /// <summary>
        /// Has no initializer, so it starts false, which matches
        /// DefaultApplyAboveNormativeWaterLevelCriteria.
        /// </summary>
        private bool applyAboveToetsPeilCriteria;
        private bool applyLowerPeriodCriteria = DefaultApplyLowerPeriodCriteria;
        private double betaDijkNormaal = DefaultBetaDikeNormal;
        private YesNoQuestionMark breedteKering = YesNoQuestionMark.No;
        private double coordinateX;
        private double coordinateY;
        private int dwarsprofielNummer;
        private string name = DefaultName;
        private IHydraulicCondition hydraulicCondition;
        private double tanabodem = DefaultSlopeForShore;
        /// <summary>
        /// Starts equal to DefaultLevelToeDike, so DetermineZBodem derives a toe level unless
        /// SetLevelToeDike stored a valid value first.
        /// </summary>
        private double zbodem = Double.MaxValue;
        /// <summary>
        /// Not serialized, so a deserialized instance has a null appender until LogAppender is
        /// assigned again.
        /// </summary>
        [NonSerialized]
        private Action<LogMessage> logAppender;
        /// <summary>
        /// The order of this list carries meaning. Location, IsFirstSegment,
        /// GetFirstSegment/GetLastSegment and the neighbour checks in the validation all use list
        /// position, and validation expects Yl to be non-decreasing along it.
        /// </summary>
        private List<RevetmentSegment> revetmentSegments;
        #endregion

        #region Constructors
        public RevetmentCrossSectionInfo()
        {
            // Creates the segment list so that the Add and query methods never see a null list.
            Initialization();
        }

        #endregion

        #region Initialization
        /// <summary>
        /// Replaces the list with an empty one. Segments that were in the old list keep this object
        /// as their ParentCrossSectionInfo.
        /// </summary>
        public void Initialization()
        {
            revetmentSegments = new List<RevetmentSegment>();
        }

        #endregion
        public TypeIterationParameters IteratorParameter { get; set; }

        /// <summary>
        /// Gives TanaBodemMinMaxSpecification the bounds -0.0000000001 and 0.5. The default of 0.01
        /// lies inside them.
        /// </summary>
        [SpecificationAttribute(typeof(TanaBodemMinMaxSpecification), new object[] { -0.0000000001, 0.5 })]
        public double SlopeForShore
        {
            get
            {
                return tanabodem;
            }

            private set
            {
                tanabodem = value;
            }
        }

        #region Properties
        public string Name
        {
            get
            {
                return name;
            }

            private set
            {
                name = value;
            }
        }

        /// <summary>
        /// Gives BetaMinMaxSpecifications the range -360 to 360 plus InvalidValues.CInvalid.
        /// </summary>
        [SpecificationAttribute(typeof(BetaMinMaxSpecifications), new object[] { -360.0, 360.0, InvalidValues.CInvalid })]
        public double BetaDikeNormal
        {
            get
            {
                return betaDijkNormaal;
            }

            private set
            {
                betaDijkNormaal = value;
            }
        }

        public int CrossSectionNumber
        {
            get
            {
                return dwarsprofielNummer;
            }

            private set
            {
                dwarsprofielNummer = value;
            }
        }

        public double CoordinateX
        {
            get
            {
                return coordinateX;
            }

            private set
            {
                coordinateX = value;
            }
        }

        public double CoordinateY
        {
            get
            {
                return coordinateY;
            }

            private set
            {
                coordinateY = value;
            }
        }

        /// <summary>
        /// Unlike most inputs, the offsets have no default and no log message. A missing value is
        /// stored as NaN by SetOffsetBegin/SetOffsetEnd.
        /// </summary>
        public double OffsetBegin { get; private set; }

        public double OffsetEnd { get; private set; }

        /// <summary>
        /// Backed by zbodem, which DetermineZBodem may overwrite during
        /// CalculateConstructionFeatures.
        /// </summary>
        public double LevelToeDike
        {
            get
            {
                return zbodem;
            }

            private set
            {
                zbodem = value;
            }
        }

        public YesNoQuestionMark IsWidthDikeLarger150
        {
            get
            {
                return breedteKering;
            }

            private set
            {
                breedteKering = value;
            }
        }

        public bool ApplyLowerPeriodCriteria
        {
            get
            {
                return applyLowerPeriodCriteria;
            }

            private set
            {
                applyLowerPeriodCriteria = value;
            }
        }

        public bool ApplyAboveNormativeWaterLevelCriteria
        {
            get
            {
                return applyAboveToetsPeilCriteria;
            }

            private set
            {
                applyAboveToetsPeilCriteria = value;
            }
        }

        /// <summary>
        /// The setter calls SetLogAppender(value) with an IHydraulicCondition. That type does not
        /// convert to Action&lt;LogMessage&gt;, so the object overload is chosen, which hands the
        /// current appender, or a provider for it, to the new condition.
        /// </summary>
        public IHydraulicCondition HydraulicCondition
        {
            get { return hydraulicCondition; }
            set
            {
                hydraulicCondition = value;
                SetLogAppender(value);
            }
        }

        public SubArea ParentSubArea { get; set; }

        /// <summary>
        /// Returns null when no sub-area is set. GetSafetyFactors relies on that, while
        /// DetermineSteenType and the IsArea... methods dereference it directly.
        /// </summary>
        public Area ParentArea
        {
            get
            {
                if (ParentSubArea != null)
                {
                    return ParentSubArea.ParentArea;
                }

                return null;
            }
        }

        /// <summary>
        /// Set by CalculateCrestHeight and read by DetermineConstructionType, so it must be
        /// calculated first.
        /// </summary>
        public double CrestHeight { get; set; }

        /// <summary>
        /// Sum of the widths of segments typed Kruin, set by CalculateCrestWidth.
        /// </summary>
        public double CrestWidth { get; set; }
        #endregion

        #region public methods

        /// <summary>
        /// The Set... methods below share one pattern: null, or for numbers a value flagged by
        /// InvalidValues.IsInvalidDoubleValue, stores the default and logs the stored default
        /// through the resource message. Any other value is stored as given.
        /// </summary>
        public void SetName(string value)
        {
            if (value == null)
            {
                name = DefaultName;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultNameValueIsSetID"), name));
            }
            else
            {
                name = value;
            }
        }

        /// <summary>
        /// The int is widened to double for the invalid-value check. Null falls back to 0.
        /// </summary>
        public void SetCrossSectionNumber(int? value)
        {
            if ((value == null) || InvalidValues.IsInvalidDoubleValue(value.GetValueOrDefault()))
            {
                dwarsprofielNummer = DefaultCrossSectionNumber;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultDwarsprofielNummerValueIsSetID"), dwarsprofielNummer));
            }
            else
            {
                dwarsprofielNummer = value.GetValueOrDefault();
            }
        }

        public void SetCoordinateX(double? value)
        {
            if ((value == null) || InvalidValues.IsInvalidDoubleValue(value.GetValueOrDefault()))
            {
                coordinateX = DefaultCoordinateX;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultCoordinateXValueIsSetID"), coordinateX));
            }
            else
            {
                coordinateX = value.GetValueOrDefault();
            }
        }

        public void SetCoordinateY(double? value)
        {
            if ((value == null) || InvalidValues.IsInvalidDoubleValue(value.GetValueOrDefault()))
            {
                coordinateY = DefaultCoordinateY;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultCoordinateYValueIsSetID"), coordinateY));
            }
            else
            {
                coordinateY = value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Null and NaN both store NaN. No default is substituted and nothing is logged.
        /// </summary>
        public void SetOffsetBegin(double? value)
        {
            if ((value == null) || double.IsNaN(value.Value))
            {
                OffsetBegin = double.NaN;
            }
            else
            {
                OffsetBegin = value.GetValueOrDefault();
            }
        }

        public void SetOffsetEnd(double? value)
        {
            if ((value == null) || double.IsNaN(value.Value))
            {
                OffsetEnd = double.NaN;
            }
            else
            {
                OffsetEnd = value.GetValueOrDefault();
            }
        }

        public void SetSlopeForShore(double? value)
        {
            if ((value == null) || InvalidValues.IsInvalidDoubleValue(value.GetValueOrDefault()))
            {
                tanabodem = DefaultSlopeForShore;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultTanaBodemValueSetID"), tanabodem));
            }
            else
            {
                tanabodem = value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Unlike the other setters, an invalid or null toe level is stored silently as
        /// Double.MaxValue, which later lets DetermineZBodem derive the level.
        /// </summary>
        public void SetLevelToeDike(double? value)
        {
            if ((value == null) || InvalidValues.IsInvalidDoubleValue(value.GetValueOrDefault()))
            {
                zbodem = DefaultLevelToeDike;
            }
            else
            {
                zbodem = value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Only null is replaced. Any number, including one the invalid-value check would flag, is
        /// stored as given.
        /// </summary>
        public void SetBetaDikeNormal(double? value)
        {
            if (value == null)
            {
                betaDijkNormaal = DefaultBetaDikeNormal; 
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultBetaDijkNormaalValueSetID"), betaDijkNormaal));
            }
            else
            {
                betaDijkNormaal = value.GetValueOrDefault();
            }
        }

        public void SetIsWidthDikeLarger150(YesNoQuestionMark? value)
        {
            if (value == null)
            {
                breedteKering = DefaultIsWidthDikeLarger150; 
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultBreedteKeringValueSetID"), breedteKering.ToString())); 
            }
            else
            {
                breedteKering = value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Accepts the width answer as text. Null falls back to the default with a log message, and
        /// anything else is converted by DataTypesConverters and passed through
        /// SetIsWidthDikeLarger150.
        /// </summary>
        public void VBA_SetBreedteKering(string value)
        {
            if (value == null)
            {
                breedteKering = DefaultIsWidthDikeLarger150;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultBreedteKeringValueSetID"), breedteKering.ToString()));
            }
            else
            {
                SetIsWidthDikeLarger150(DataTypesConverters.ConvertStringToTypeYesNoQuestionMark(value));
            }
        }

        public void SetApplyLowerPeriodCriteria(bool? value)
        {
            if (value == null)
            {
                applyLowerPeriodCriteria = DefaultApplyLowerPeriodCriteria;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultApplyLowerPeriodCriteriaValueSetID"), applyLowerPeriodCriteria.ToString()));
            }
            else
            {
                applyLowerPeriodCriteria = value.GetValueOrDefault();
            }
        }

        public void SetApplyAboveNormativeWaterLevelCriteria(bool? value)
        {
            if (value == null)
            {
                applyAboveToetsPeilCriteria = DefaultApplyAboveNormativeWaterLevelCriteria;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultApplyAboveToetsPeilCriteriaValueSetID"), applyAboveToetsPeilCriteria.ToString()));
            }
            else
            {
                applyAboveToetsPeilCriteria = value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Returns null when the cross-section is not attached to an area.
        /// SetAndValidateSafetyFactorsParameters turns that null into a validation error.
        /// </summary>
        public SafetyFactors GetSafetyFactors()
        {
            if (ParentArea != null)
            {
                return ParentArea.AreaInfo.SafetyFactors;
            }

            return null;
        }
        #endregion
        
        #region Revetment methods
        /// <summary>
        /// Assigning this property appends the given segments through AddRevetmentSegments instead
        /// of replacing the list.
        /// </summary>
        public List<RevetmentSegment> RevetmentSegments
        {
            get
            {
                return revetmentSegments;
            }

            set
            {
                AddRevetmentSegments(value);
            }
        }

        /// <summary>
        /// Assigning this property pushes the appender to the segments currently in the list and to
        /// the hydraulic condition and its scenarios. Segments added later are not updated by the
        /// Add methods.
        /// </summary>
        public Action<LogMessage> LogAppender
        {
            get
            {
                return logAppender;
            }

            set
            {
                SetLogAppender(value);
            }
        }

        /// <summary>
        /// Copies the input first with ToList, so a caller can pass another cross-section's own
        /// segment list: removing from that list while iterating over the copy is allowed. Each
        /// segment is detached from its previous parent, re-parented here, and then all are
        /// appended in input order.
        /// </summary>
        public void AddRevetmentSegments(IEnumerable<RevetmentSegment> collection)
        {
            var list = collection.ToList();
            foreach (RevetmentSegment segment in list)
            {
                if (segment.ParentCrossSectionInfo != null)
                {
                    segment.ParentCrossSectionInfo.RemoveRevetmentSegment(segment);
                }
                    
                segment.ParentCrossSectionInfo = this;
            }

            revetmentSegments.AddRange(list);
        }

        /// <summary>
        /// Moves a single segment from any previous parent to the end of this list.
        /// </summary>
        public void AddRevetmentSegment(RevetmentSegment revetmentSegment)
        {
            if (revetmentSegment.ParentCrossSectionInfo != null)
            {
                revetmentSegment.ParentCrossSectionInfo.RemoveRevetmentSegment(revetmentSegment);
            }

            revetmentSegment.ParentCrossSectionInfo = this;
            revetmentSegments.Add(revetmentSegment);
        }

        /// <summary>
        /// Returns null for an index outside 0..Count-1 instead of throwing.
        /// </summary>
        public RevetmentSegment GetRevetmentSegment(int index)
        {
            if ((index < 0) || (index >= RevetmentSegments.Count()))
            {
                return null;
            }

            return revetmentSegments[index];
        }
        #endregion

        #region Methods
        /// <summary>
        /// The order matters. Crest height uses the segment types, crest width sums Kruin segments,
        /// DetermineConstructionType reads CrestHeight and each segment's RunupZTwoProcent after
        /// DetermineRunup, and DetermineZBodem reads the outer-slope types. DetermineSegmentType
        /// needs HydraulicCondition and at least one segment.
        /// </summary>
        public void CalculateConstructionFeatures()
        {
            DetermineSegmentType();
            CalculateCrestHeight();
            CalculateCrestWidth();
            DetermineSteenType();
            DetermineRunup();
            DetermineConstructionType();
            DetermineZBodem();
        }

        public void RemoveRevetmentSegment(RevetmentSegment revetmentSegment)
        {
            // DoRemoveSegment throws when the segment belongs to another cross-section.
            DoRemoveSegment(revetmentSegment);
        }

        /// <summary>
        /// With skipWaveValidation set, all per-segment and hydraulic checks are skipped. The
        /// dependent-parameter and attribute checks always run.
        /// </summary>
        public IEnumerable<ValidationResult> Validation(AnalysisType analysisType, bool skipWaveValidation = false)
        {
            var list = new List<ValidationResult>();

            if (!skipWaveValidation)
            {
                foreach (RevetmentSegment segment in RevetmentSegments)
                {
                    // Every segment gets its own error when no hydraulic condition is set, so n
                    // segments give n identical messages.
                    if (HydraulicCondition == null)
                    {
                        list.AddRange(
                            new List<ValidationResult>
                                {
                                    new ValidationResult
                                        {
                                            MessageType =
                                                ValidationResultType.Error, 
                                                Subject = segment, 
                                                Tag = segment, 
                                                Text = ResourceManager.GetResourceString("ExceptionNoHydraulicConditionDefinedID")
                                        }
                                });
                    }
                    else
                    {
                        // Each segment selects the hydraulic scenario it uses by type key, so the
                        // checks differ per segment.
                        string hydraulicScenarioType = segment.GetHydraulicScenarioType();
                        if (HydraulicCondition.GetHydraulicScenario(hydraulicScenarioType).NumberHydraulicSets() == 0)
                        {
                            list.AddRange(
                                new List<ValidationResult>
                                    {
                                        new ValidationResult
                                            {
                                                MessageType =
                                                    ValidationResultType.Error, 
                                                    Subject = segment, 
                                                    Tag = segment, 
                                                    Text = ResourceManager.GetResourceString("ExceptionNoHydraulicSetsDefinedID")
                                            }
                                    });
                        }

                        // The empty-scenario checks use members of the concrete HydraulicCondition
                        // class, so they only run for that type and for segments whose top layer
                        // is known for this analysis type.
                        var hydraulicConditionInfo = HydraulicCondition as HydraulicCondition;
                        if ((hydraulicConditionInfo != null) && !segment.IsTopLayerUnkown(analysisType))
                        {
                            if (hydraulicConditionInfo.AreAllHydraulicScenarioEmpty(hydraulicScenarioType))
                            {
                                list.AddRange(
                                    new List<ValidationResult>
                                        {
                                            new ValidationResult
                                                {
                                                    MessageType =
                                                        ValidationResultType.Error, 
                                                        Subject = segment, 
                                                        Tag = segment, 
                                                        Text = ResourceManager.GetResourceString("AllHydraulicScenarioEmpty")
                                                }
                                        });
                            }

                            if (hydraulicConditionInfo.IsHydraulicScenarioEmpty(hydraulicScenarioType))
                            {
                                list.AddRange(
                                    new List<ValidationResult>
                                        {
                                            new ValidationResult
                                                {
                                                    MessageType =
                                                        ValidationResultType.Warning, 
                                                        Subject = segment, 
                                                        Tag = segment, 
                                                        Text = ResourceManager.GetResourceString("HydraulicScenarioEmpty")
                                                }
                                        });
                            }
                        }
                    }

                    // The segment's own validation is added whatever the hydraulic outcome was.
                    IEnumerable<ValidationResult> segmentListWaveValidation = segment.Validation(analysisType);
                    list.AddRange(segmentListWaveValidation);
                }
            }

            // SetDependentParameters adds the safety-factor and geometry results, and
            // Validator.Validate(this) then adds the attribute-based results.
            list.AddRange(SetDependentParameters());

            IEnumerable<ValidationResult> listProperties = Validator.Validate(this).ToList();

            list.AddRange(listProperties);

            return list;
        }

        /// <summary>
        /// Highest upper boundary over all segments. Enumerable.Max throws on an empty list, so at
        /// least one segment is required.
        /// </summary>
        public double GetMaxZBoven()
        {
            return RevetmentSegments.Max(segment => segment.Geometry.UpperBoundary);
        }

        /// <summary>
        /// Lowest tangent slope over all segments. It needs at least one segment.
        /// </summary>
        public double GetMinTaludHelling()
        {
            return RevetmentSegments.Min(segment => segment.Geometry.TangentSlopeAngle);
        }

        /// <summary>
        /// First segment in list order, or null when the list is empty.
        /// </summary>
        public RevetmentSegment GetFirstSegment()
        {
            var list = RevetmentSegments.ToList();

            if (list.Count == 0)
            {
                return null;
            }

            return list[0];
        }

        /// <summary>
        /// Last segment in list order, or null when the list is empty.
        /// </summary>
        public RevetmentSegment GetLastSegment()
        {
            var list = RevetmentSegments.ToList();

            if (list.Count == 0)
            {
                return null;
            }

            return list[list.Count - 1];
        }

        /// <summary>
        /// The outer slope is every segment typed BuitenBerm, BovenBeloop, OnderBeloop or
        /// OnderBeloopBovenBeloop, in list order.
        /// </summary>
        public IEnumerable<RevetmentSegment> GetBuitenTalud()
        {
            var isAnyOf = new AnyOfSegmentType(SegmentTypes.BuitenBerm, SegmentTypes.BovenBeloop, SegmentTypes.OnderBeloop, SegmentTypes.OnderBeloopBovenBeloop);

            return RevetmentSegments.Where(s => isAnyOf.IsSatisfiedBy(s.SegmentType));
        }

        /// <summary>
        /// Lowest lower boundary of the outer slope, or null when no segment has an outer-slope
        /// type.
        /// </summary>
        public double? GetZBodemBuitenTalud()
        {
            IEnumerable<RevetmentSegment> buitenTalud = GetBuitenTalud();
            if (!buitenTalud.Any())
            {
                return null;
            }

            return buitenTalud.Min(s => s.Geometry.LowerBoundary);
        }

        /// <summary>
        /// These three delegate to the area info and need ParentSubArea and its ParentArea to be
        /// set.
        /// </summary>
        public bool IsAreaLake()
        {
            return ParentSubArea.ParentArea.AreaInfo.IsAreaLake();
        }

        public bool IsAreaRiver()
        {
            return ParentSubArea.ParentArea.AreaInfo.IsAreaRiver();
        }

        public bool IsBovenRivierenOrBenedenRivierenDg35()
        {
            return ParentSubArea.ParentArea.AreaInfo.IsBovenRivierenOrBenedenRivierenDg35();
        }

        /// <summary>
        /// Both bounds are inclusive and compared with each segment's Location(), the position used
        /// by GetTanaOploop to find berms between two segments.
        /// </summary>
        public IEnumerable<RevetmentSegment> SelectSegments(long startIndex, long endIndex, SegmentTypes segmentType)
        {
            return this.revetmentSegments.Where(s => (s.Location() >= startIndex) && (s.Location() <= endIndex) && (s.SegmentType == segmentType));
        }

        /// <summary>
        /// Takes the outer-slope segments that have a transition structure and returns the upper
        /// boundary of the last one in list order, or CInvalid when there are none.
        /// </summary>
        public double GetZbb()
        {
            var buitenTaludTypes = new AnyOfSegmentType(
                    SegmentTypes.BuitenBerm,
                    SegmentTypes.BovenBeloop,
                    SegmentTypes.OnderBeloop,
                    SegmentTypes.OnderBeloopBovenBeloop);

            List<RevetmentSegment> segments =
                RevetmentSegments.GetSegmentsBySegmentType(buitenTaludTypes, s => s.TranisitionStructureType != TransitionStructureType.None).ToList();
            if (segments.Count > 0)
            {
                return segments[segments.Count - 1].Geometry.UpperBoundary;
            }

            return InvalidValues.CInvalid;
        }

        /// <summary>
        /// Matches upper boundaries within 1e-10 of the given level and returns the transition type
        /// of the first match in list order, or None when nothing matches.
        /// </summary>
        public TransitionStructureType DetermineMaatgevendeOvergang(double zbmaatgevend)
        {
            IEnumerable<RevetmentSegment> overgang = RevetmentSegments.Where(s => Math.Abs(s.Geometry.UpperBoundary - zbmaatgevend) < 1.0e-10);

            if (!overgang.Any())
            {
                return TransitionStructureType.None;
            }

            return overgang.First().TranisitionStructureType;
        }

        /// <summary>
        /// Landside segment types get CInvalid. Otherwise the level is the lowest lower boundary
        /// above hMWS_i + x_fiwmax * tana_fict_i among segments of the given types, for example 4 +
        /// 2 * 0.25 = 4.5 with lower boundaries 3, 5 and 6 giving 5.
        /// </summary>
        public double DetermineZoVoorSegmentType(AnyOfSegmentType types, RevetmentSegment segment, double hMWS_i, double tana_fict_i, double x_fiwmax)
        {
            var anyOfSpecification =
                new AnyOfSegmentType(SegmentTypes.BinnenBerm, SegmentTypes.BovenBeloopBinnen, SegmentTypes.OnderBeloopBinnen);

            if (anyOfSpecification.IsSatisfiedBy(segment.SegmentType))
            {
                return InvalidValues.CInvalid;
            }

            IEnumerable<RevetmentSegment> segments = GetSegmentsBySegmentType(types);

            if (!segments.Any())
            {
                return InvalidValues.CInvalid;
            }

            return SelectZoVoorSegmentTypes(segments, hMWS_i, tana_fict_i, x_fiwmax);
        }

        /// <summary>
        /// Uses GetSegmentsBySegmentTypes, which stops at the first segment not of the given types,
        /// keeps those with a matching transition type, and returns the lowest upper boundary above
        /// hMWS_i + x_fiwmax * tana_fict_i. It returns CInvalid when nothing remains.
        /// </summary>
        public double DetermineZbOvergang(
            AnyOfBovensteOvergangsConstructieType types, 
            double hMWS_i, 
            double tana_fict_i, 
            double x_fiwmax, 
            AnyOfSegmentType AnyOfSegmentType)
        {
            IEnumerable<RevetmentSegment> segments = GetSegmentsBySegmentTypes(AnyOfSegmentType);

            IEnumerable<RevetmentSegment> overgangen = GetSegmentsByBovensteOvergangsConstructieType(types, segments);

            if (!overgangen.Any())
            {
                return InvalidValues.CInvalid;
            }
            
            return SelectZbVoorOvergangen(overgangen, hMWS_i, tana_fict_i, x_fiwmax);
        }

        public double CalculateBBerm(double h_toets_i, double indBerm, double Zb, double Zo, RevetmentSegment segment)
        {
            // Throws when h_toets_i is an invalid value. The other inputs are not checked here.
            new double[] { h_toets_i }.ThrowIfSatisfied(new OneOrMoreInvalid());

            // Groups the outer berms into runs of consecutive segments and returns 0 when there is
            // no outer berm at all.
            IEnumerable<IEnumerable<RevetmentSegment>> bermconsecutives = GetConsecutiveSegmentsBySegmentType(SegmentTypes.BuitenBerm);
            if (!bermconsecutives.Any())
            {
                return 0;
            }

            IEnumerable<RevetmentSegment> bermen = bermconsecutives.First();
            // With several berm runs, the run whose centre level lies closest to h_toets_i is
            // used.
            if (bermconsecutives.Count() > 1)
            {
                bermen = GetSegmentSetClosestToHToets(bermconsecutives, h_toets_i).ToList();
            }

            // When indBerm is 12 and the given segment is the first of the chosen run, the width
            // is derived from the level difference, for example Zb 3.5 and Zo 3.0 give 0.5 * 12 =
            // 6.
            if ((Math.Abs(indBerm) > 1.0e-10) && (bermen.First() == segment) && (Math.Abs(indBerm - 12) < 1.0e-10))
            {
                return (Zb - Zo) * 12;
            }

            // Otherwise the berm width is the sum of WidthRelevantBlock over the chosen run.
            return bermen.ToList().Sum(s => s.Geometry.WidthRelevantBlock);
        }

        /// <summary>
        /// Returns 100 when there is no outer berm.
        /// </summary>
        public double GetdB(double h_toets_i)
        {
            IEnumerable<RevetmentSegment> bermen = GetSegmentSetClosestToHToets(SegmentTypes.BuitenBerm, h_toets_i);

            if (bermen == null)
            {
                return 100;
            }

            // Distance of the water level above the centre of the closest berm run, for example a
            // run from 3.0 to 3.2 with h_toets_i 4 gives 4 - 3.1 = 0.9. A negative result means
            // the berm lies above the water level.
            return h_toets_i - (bermen.Max(s => s.Geometry.UpperBoundary) + bermen.Min(s => s.Geometry.LowerBoundary)) / 2.0;
        }

        /// <summary>
        /// Computes a representative slope over the band h_toets_i ± 1.5 * hs_toets_i. The height
        /// of the band, 3 * hs, is divided by the horizontal distance between the points where the
        /// profile crosses the lower and upper level, minus the width of the outer berms between
        /// them. CInvalid marks any case where that distance cannot be found.
        /// </summary>
        public double GetTanaOploop(RevetmentSegment segment, double h_toets_i, double hs_toets_i, double BBerm_i, double dB_i)
        {
            // Throws when either input is invalid. BBerm_i and dB_i are not used in the
            // calculation.
            new double[] { h_toets_i, hs_toets_i }.ThrowIfSatisfied(new OneOrMoreInvalid());

            double ZMin = h_toets_i - (1.5 * hs_toets_i);
            double ZPlus = h_toets_i + (1.5 * hs_toets_i);
            var anyOfSegmentType = new AnyOfSegmentType(
                SegmentTypes.BovenBeloop,
                SegmentTypes.OnderBeloopBovenBeloop,
                SegmentTypes.OnderBeloop,
                SegmentTypes.BuitenBerm);

            // Only the leading run of outer-slope segments is counted, as
            // GetSegmentsBySegmentTypes stops at the first segment of another type.
            IEnumerable<RevetmentSegment> segments = GetSegmentsBySegmentTypes(anyOfSegmentType);
            if (!segments.Any())
            {
                return InvalidValues.CInvalid;
            }

            // A single outer-slope segment gives its own slope directly, unless it is a berm, in
            // which case the lower slope is unknown and an error is logged.
            if (segments.Count() == 1)
            {
                if (segments.ElementAt(0).SegmentType == SegmentTypes.BuitenBerm)
                {
                    this.LogAppender.LogError(segment, string.Format(ResourceManager.GetResourceString("ErrorOnderTaludOnbekendID")));
                    return InvalidValues.CInvalid;
                }

                return segments.ElementAt(0).Geometry.TangentSlopeAngle;
            }

            // segmentI is the first segment in list order whose level range contains ZMin.
            RevetmentSegment segmentI = this.revetmentSegments.FirstOrDefault(s => (ZMin >= s.Geometry.LowerBoundary) && (ZMin <= s.Geometry.UpperBoundary));
            if (segmentI == null)
            {
                // When no segment contains ZMin and the first segment starts above it, the profile
                // is extended downward along the first segment. Otherwise the last segment that is
                // neither crest, landside nor outer berm is used.
                if (this.revetmentSegments.ElementAt(0).Geometry.LowerBoundary > ZMin)
                {
                    segmentI = this.revetmentSegments.ElementAt(0);
                }
                else
                {
                    var BermAndBinnenList =
                        new AnyOfSpecification<SegmentTypes>(
                            SegmentTypes.Kruin,
                            SegmentTypes.BinnenBerm,
                            SegmentTypes.BovenBeloopBinnen,
                            SegmentTypes.OnderBeloopBinnen,
                            SegmentTypes.BuitenBerm);

                    segmentI = this.revetmentSegments.LastOrDefault(s => !BermAndBinnenList.IsSatisfiedBy(s.SegmentType));
                }
            }

            double yRight;
            double yLeft;
            double zLeft;
            double zRight;

            // A berm has no usable slope, so the crossing is moved to the first outer slope
            // segment lying landward of it by Yl.
            if (segmentI.SegmentType == SegmentTypes.BuitenBerm)
            {
                var nonBermList =
                    new AnyOfSpecification<SegmentTypes>(
                SegmentTypes.OnderBeloop,
                SegmentTypes.OnderBeloopBovenBeloop,
                SegmentTypes.BovenBeloop);

                RevetmentSegment nextSegment =
                    this.revetmentSegments.FirstOrDefault(s => (segmentI.Geometry.Yl < s.Geometry.Yl) && nonBermList.IsSatisfiedBy(s.SegmentType));
                if (nextSegment != null)
                {
                    segmentI = nextSegment;
                }
            }

            yRight = segmentI.Geometry.Yr;
            yLeft = segmentI.Geometry.Yl;
            zLeft = segmentI.Geometry.Zl;
            zRight = segmentI.Geometry.Zr;

            // A flat segment has no crossing point, so the result is CInvalid.
            if (Math.Abs(zRight - zLeft) < 1.0e-10)
            {
                return InvalidValues.CInvalid;
            }

            // Linear interpolation along segmentI, for example Yl 0, Yr 10, Zl 0, Zr 5 and ZMin
            // 3.5 give 0 + (3.5 / 5) * 10 = 7.
            double pointOne =
                yLeft + (((h_toets_i - (1.5 * hs_toets_i)) - zLeft) / (zRight - zLeft)) * (yRight - yLeft);

            // segment ZPlus: hs -> hs + 1.5*( hs )
            // zoek segment met constructie snijding,  Zb is hoogste zb van het eerste segment en alle segmenten zonder tussenberm voor dit segment
            RevetmentSegment segmentJ =
                this.revetmentSegments.FirstOrDefault(seg => (ZPlus >= seg.Geometry.LowerBoundary) && (ZPlus <= seg.Geometry.UpperBoundary));

            IEnumerable<RevetmentSegment> segmentsWithZbBelowZPlus =
                this.revetmentSegments.Where(seg => (ZPlus > seg.Geometry.UpperBoundary));

            // When no segment contains ZPlus, a substitute is used only if ZPlus lies above every
            // segment: the segment just before the crest by Location, or, without a crest, the
            // last segment that is not landside. In any other case the result is CInvalid.
            if (segmentJ == null)
            {
                if (this.revetmentSegments.Count() != segmentsWithZbBelowZPlus.Count())
                {
                    return InvalidValues.CInvalid;
                }

                IEnumerable<RevetmentSegment> kruin = GetSegmentsBySegmentType(SegmentTypes.Kruin);
                if (!kruin.Any())
                {
                    var binnenList = new AnyOfSpecification<SegmentTypes>(
                        SegmentTypes.BinnenBerm,
                        SegmentTypes.BovenBeloopBinnen,
                        SegmentTypes.OnderBeloopBinnen);

                    IEnumerable<RevetmentSegment> kandidats = this.revetmentSegments.Where(s => !binnenList.IsSatisfiedBy(s.SegmentType));

                    segmentJ = kandidats.LastOrDefault();
                }
                else
                {
                    RevetmentSegment kruinSegment = kruin.ElementAt(0);
                    segmentJ = this.revetmentSegments.ElementAt((int)kruinSegment.Location() - 1);
                }
            }

            var anotherNonBermList =
                    new AnyOfSpecification<SegmentTypes>(
                SegmentTypes.OnderBeloop,
                SegmentTypes.OnderBeloopBovenBeloop,
                SegmentTypes.BovenBeloop);

            // Mirrors the segmentI rule, but for an upper berm it steps seaward to the last slope
            // segment with a smaller Yl.
            if (segmentJ.SegmentType == SegmentTypes.BuitenBerm)
            {
                RevetmentSegment nextSegment =
                    this.revetmentSegments.LastOrDefault(s => (segmentJ.Geometry.Yl > s.Geometry.Yl) && anotherNonBermList.IsSatisfiedBy(s.SegmentType));
                if (nextSegment != null)
                {
                    segmentJ = nextSegment;
                }
            }
            
            yRight = segmentJ.Geometry.Yr;
            yLeft = segmentJ.Geometry.Yl;
            zLeft = segmentJ.Geometry.Zl;
            zRight = segmentJ.Geometry.Zr;

            if (Math.Abs(zRight - zLeft) <= 1.0e-10)
            {
                return InvalidValues.CInvalid;
            }

            double pointTwo =
                yLeft + (((h_toets_i + (1.5 * hs_toets_i)) - zLeft) / (zRight - zLeft)) * (yRight - yLeft);

            // Outer berms lying between the two crossing segments, with both ends inclusive by
            // position.
            IEnumerable<RevetmentSegment> bermList = SelectSegments(segmentI.Location(), segmentJ.Location(), SegmentTypes.BuitenBerm);

            if (!bermList.Any())
            {
                if (Math.Abs(pointOne - pointTwo) < 1.0e-10)
                {
                    return InvalidValues.CInvalid;
                }

                LogAppender.LogInfo(segmentJ, ResourceManager.GetResourceString("InfoOploopBerekendZonderBermID"));
                // Without berms, h 5, hs 1, pointOne 10 and pointTwo 22 give 3 / 12 = 0.25.
                return (3.0 * hs_toets_i) / Math.Abs(pointOne - pointTwo);
            }

            double sumOfBermWidthRelevantBlock = bermList.Sum(s => s.Width);

            // When the berm widths take up the whole horizontal distance, or more, no slope is
            // left and the result is CInvalid.
            if ((Math.Abs(pointOne - pointTwo) - sumOfBermWidthRelevantBlock) < 1.0e-10)
            {
                return InvalidValues.CInvalid;
            }

            LogAppender.LogInfo(segmentJ, ResourceManager.GetResourceString("InfoOploopBerekendMetBermID"));

            // With berm widths summing to 4, the example above becomes 3 / (12 - 4) = 0.375.
            return (3.0 * hs_toets_i) / (Math.Abs(pointOne - pointTwo) - sumOfBermWidthRelevantBlock);
        }

        /// <summary>
        /// Horizontal length along the profile between the levels h_toets_i - dB_i - hs_toets_i and
        /// h_toets_i - dB_i + hs_toets_i. It returns 0 when there is no outer berm or no slope
        /// segment beside the berm, and CInvalid for invalid input or when a crossing cannot be
        /// found.
        /// </summary>
        public double GetLBermOploop(double h_toets_i, double dB_i, double hs_toets_i)
        {
            if (new[] { h_toets_i, dB_i, hs_toets_i }.IfSatisfied(new OneOrMoreInvalid()))
            {
                return InvalidValues.CInvalid;
            }

            IEnumerable<RevetmentSegment> bermen = GetSegmentsBySegmentType(SegmentTypes.BuitenBerm);
            if (!bermen.Any())
            {
                return 0.0;
            }

            double ZMin = h_toets_i - dB_i - hs_toets_i;
            double ZPlus = h_toets_i - dB_i + hs_toets_i;

            // The berm whose range contains the level h_toets_i - dB_i, rounded to four decimals
            // so that a level sitting on a berm edge still matches.
            RevetmentSegment bermOpLocatieHtoetsMinDB =
                bermen.FirstOrDefault(s => (Math.Round(h_toets_i - dB_i, 4) >= s.Geometry.LowerBoundary) && (Math.Round(h_toets_i - dB_i, 4) <= s.Geometry.UpperBoundary));

            RevetmentSegment segmentI =
                this.revetmentSegments.FirstOrDefault(s => (ZMin >= s.Geometry.LowerBoundary) && (ZMin <= s.Geometry.UpperBoundary));

            // Unlike GetTanaOploop, a missing lower crossing is only bridged when the whole
            // profile starts above ZMin. Otherwise the result is CInvalid.
            if (segmentI == null)
            {
                if (this.revetmentSegments.ElementAt(0).Geometry.LowerBoundary <= ZMin)
                {
                    return InvalidValues.CInvalid;
                }

                segmentI = this.revetmentSegments.ElementAt(0);
            }

            double pointOne = segmentI.Geometry.Yl;
            double zlAbove = segmentI.Geometry.Zl;

            // When the lower level falls on a berm other than the one at h - dB, measuring starts
            // from that berm's landward end. In both cases the crossing is then taken on the next
            // slope segment landward.
            if (segmentI.SegmentType == SegmentTypes.BuitenBerm)
            {
                if (segmentI != bermOpLocatieHtoetsMinDB)
                {
                    pointOne = segmentI.Geometry.Yr;
                    zlAbove = segmentI.Geometry.Zr;
                }

                var nonBermList =
                    new AnyOfSpecification<SegmentTypes>(
                SegmentTypes.OnderBeloop,
                SegmentTypes.OnderBeloopBovenBeloop,
                SegmentTypes.BovenBeloop);

                RevetmentSegment nextSegment =
                    this.revetmentSegments.FirstOrDefault(s => (segmentI.Geometry.Yl < s.Geometry.Yl) && nonBermList.IsSatisfiedBy(s.SegmentType));

                if (nextSegment == null)
                {
                    return 0.0;
                }

                segmentI = nextSegment;
            }

            double yRight = segmentI.Geometry.Yr;
            double yLeft = segmentI.Geometry.Yl;
            double zLeft = segmentI.Geometry.Zl;
            double zRight = segmentI.Geometry.Zr;

            if (Math.Abs(zRight - zLeft) < 1.0e-10)
            {
                return InvalidValues.CInvalid;
            }

            // Extrapolates from the reference point pointOne at level zlAbove along the slope of
            // segmentI to the lower band level.
            double pointTwo = pointOne + ((h_toets_i - dB_i - hs_toets_i - zlAbove) / (zRight - zLeft)) * (yRight - yLeft);

            // The upper crossing segment is found with the same fallback rules as in
            // GetTanaOploop.
            RevetmentSegment segmentJ =
                this.revetmentSegments.FirstOrDefault(seg => (ZPlus >= seg.Geometry.LowerBoundary) && (ZPlus <= seg.Geometry.UpperBoundary));

            IEnumerable<RevetmentSegment> segmentsWithZbBelowZPlus =
                this.revetmentSegments.Where(seg => (ZPlus > seg.Geometry.UpperBoundary));

            if (segmentJ == null)
            {
                if (this.revetmentSegments.Count() != segmentsWithZbBelowZPlus.Count())
                {
                    return InvalidValues.CInvalid;
                }

                IEnumerable<RevetmentSegment> kruin = GetSegmentsBySegmentType(SegmentTypes.Kruin);
                if (!kruin.Any())
                {
                    var binnenList = new AnyOfSpecification<SegmentTypes>(
                        SegmentTypes.BinnenBerm,
                        SegmentTypes.BovenBeloopBinnen,
                        SegmentTypes.OnderBeloopBinnen);

                    IEnumerable<RevetmentSegment> kandidats = this.revetmentSegments.Where(s => !binnenList.IsSatisfiedBy(s.SegmentType));

                    segmentJ = kandidats.LastOrDefault();
                }
                else
                {
                    RevetmentSegment kruinSegment = kruin.ElementAt(0);
                    segmentJ = this.revetmentSegments.ElementAt((int)kruinSegment.Location() - 1);
                }
            }

            pointOne = segmentJ.Geometry.Yl;
            zlAbove = segmentJ.Geometry.Zl;

            // Here the reference moves to the landward end only when the upper level falls on the
            // berm at h - dB. The slope is then taken from the last slope segment seaward of it.
            if (segmentJ.SegmentType == SegmentTypes.BuitenBerm)
            {
                if (segmentJ == bermOpLocatieHtoetsMinDB)
                {
                    pointOne = segmentJ.Geometry.Yr;
                    zlAbove = segmentJ.Geometry.Zr;
                }

                var nonBermList =
                    new AnyOfSpecification<SegmentTypes>(
                SegmentTypes.OnderBeloop,
                SegmentTypes.OnderBeloopBovenBeloop,
                SegmentTypes.BovenBeloop);

                RevetmentSegment nextSegment =
                    this.revetmentSegments.LastOrDefault(s => (segmentJ.Geometry.Yl > s.Geometry.Yl) && nonBermList.IsSatisfiedBy(s.SegmentType));

                if (nextSegment == null)
                {
                    return 0.0;
                }

                segmentJ = nextSegment;
            }

            yRight = segmentJ.Geometry.Yr;
            double yrbelow = segmentJ.Geometry.Yl;
            zLeft = segmentJ.Geometry.Zl;
            zRight = segmentJ.Geometry.Zr;

            if (Math.Abs(zRight - zLeft) < 1.0e-10)
            {
                return InvalidValues.CInvalid;
            }

            // The same extrapolation for the upper band level, using the Y extent Yr - Yl of
            // segmentJ.
            double pointThree = pointOne + ((h_toets_i - dB_i + hs_toets_i - zlAbove) / (zRight - zLeft)) * (yRight - yrbelow);

            // The absolute value makes the result independent of which crossing lies further
            // landward.
            return (Math.Abs(pointTwo - pointThree));
        }

        /// <summary>
        /// Lowest lower boundary of the given type, or DefaultLevelToeDike when the type does not
        /// occur.
        /// </summary>
        public double GetMinZoOfSelectedSegmentTypes(SegmentTypes type)
        {
            IEnumerable<RevetmentSegment> segmentsBySegmentType = GetSegmentsBySegmentType(type);

            if (!segmentsBySegmentType.Any())
            {
                return DefaultLevelToeDike;
            }

            return segmentsBySegmentType.Min(segment => segment.Geometry.LowerBoundary);
        }

        /// <summary>
        /// Sorts by Yl and returns the nearest segment seaward of activeSegment whose type differs,
        /// or null when there is none.
        /// </summary>
        public RevetmentSegment GetFirstSegmentBelowNotEqualType(RevetmentSegment activeSegment, SegmentTypes segmentType)
        {
            return RevetmentSegments.OrderBy(s => s.Geometry.Yl).Where(s => (s.Geometry.Yl < activeSegment.Geometry.Yl) && 
                                (s.SegmentType != segmentType)).LastOrDefault();
        }

        /// <summary>
        /// The landward counterpart: the nearest segment with a larger Yl and a different type.
        /// </summary>
        public RevetmentSegment GetFirstSegmentAboveNotEqualType(RevetmentSegment activeSegment, SegmentTypes segmentType)
        {
            return RevetmentSegments
                .OrderBy(s => s.Geometry.Yl).Where(s => (s.Geometry.Yl > activeSegment.Geometry.Yl) && (s.SegmentType != segmentType)).FirstOrDefault();
        }

        public double GetHsIterate(double hs)
        {
            return HydraulicCondition.GetSignificantWaveHeightIterated(hs);
        }
        
        public double GetTpIterate(double hMws, double hs, double sopIterate)
        {
            return HydraulicCondition.GetPeakPeriodIterated(hMws, hs, sopIterate);
        }

        /// <summary>
        /// Returns DefaultBetaDikeNormal when there is no condition or the scenario for key is
        /// missing or empty. Otherwise the wave angle is computed against the stored dike normal.
        /// </summary>
        public double Beta(string key, double hMWS)
        {
            if (this.HydraulicCondition == null)
                return DefaultBetaDikeNormal;

            if ((this.HydraulicCondition.GetHydraulicScenario(key) == null) || (this.HydraulicCondition.GetHydraulicScenario(key).NumberHydraulicSets() == 0))
            {
                return DefaultBetaDikeNormal;
            }

            return this.HydraulicCondition.GetWaveAngle(key, betaDijkNormaal, hMWS);
        }

        public double Tide(AreaNameType area)
        {
            return this.HydraulicCondition.Tide(area);
        }

        public int Location(RevetmentSegment segment)
        {
            // Counts the items before the first one equal to segment. For a segment not in the
            // list this equals Count.
            return this.revetmentSegments.TakeWhile(item => !(item == segment)).Count();
        }

        public long Location(IEnumerable<RevetmentSegment> list, RevetmentSegment segment)
        {
            return list.TakeWhile(item => !(item == segment)).Count();
        }

        // searches all segments with Yl higher than the active segment
        // then a segment is selected with the type given as an argument
        // if there is no segment with the desired type, the imaginary parameter DefaultLevelToeDike is returned
        // otherwise the lowest boundary(Zl) is returned 
        public double GetMinZoOfSelectedSegmentTypesHigherThanActiveSegment(RevetmentSegment activeSegment, SegmentTypes type)
        {
            IEnumerable<RevetmentSegment> segments = RevetmentSegments.Where(s => s.Geometry.Yl > activeSegment.Geometry.Yl);

            if (!segments.Any())
            {
                return DefaultLevelToeDike;
            }

            List<RevetmentSegment> segmentsBySegmentType = segments.Where(s => s.SegmentType == type).ToList();

            if (!segmentsBySegmentType.Any())
            {
                return DefaultLevelToeDike;
            }

            return segmentsBySegmentType.Min(segment => segment.Geometry.LowerBoundary);
        }

        /// <summary>
        /// Same selection as the method above, but returns the highest upper boundary. It still
        /// returns DefaultLevelToeDike when nothing matches.
        /// </summary>
        public double GetMaxZbOfSelectedSegmentTypesHigherThanActiveSegment(RevetmentSegment activeSegment, SegmentTypes type)
        {
            IEnumerable<RevetmentSegment> segments = RevetmentSegments.Where(s => s.Geometry.Yl > activeSegment.Geometry.Yl);

            if (!segments.Any())
            {
                return DefaultLevelToeDike;
            }

            List<RevetmentSegment> segmentsBySegmentType = segments.Where(s => s.SegmentType == type).ToList();

            if (!segmentsBySegmentType.Any())
            {
                return DefaultLevelToeDike;
            }

            return segmentsBySegmentType.Max(segment => segment.Geometry.UpperBoundary);
        }

        /// <summary>
        /// Mirror of the "higher" variant: only segments with a smaller Yl than activeSegment are
        /// searched.
        /// </summary>
        public double GetMinZoOfSelectedSegmentTypesLowerThanActiveSegment(RevetmentSegment activeSegment, SegmentTypes type)
        {
            IEnumerable<RevetmentSegment> segments = RevetmentSegments.Where(s => s.Geometry.Yl < activeSegment.Geometry.Yl);

            if (!segments.Any())
            {
                return DefaultLevelToeDike;
            }

            List<RevetmentSegment> segmentsBySegmentType = segments.Where(s => s.SegmentType == type).ToList();

            if (!segmentsBySegmentType.Any())
            {
                return DefaultLevelToeDike;
            }

            return segmentsBySegmentType.Min(segment => segment.Geometry.LowerBoundary);
        }

        /// <summary>
        /// Highest upper boundary of the given type among segments seaward of activeSegment, or
        /// DefaultLevelToeDike.
        /// </summary>
        public double GetMaxZbOfSelectedSegmentTypesLowerThanActiveSegment(RevetmentSegment activeSegment, SegmentTypes type)
        {
            IEnumerable<RevetmentSegment> segments = RevetmentSegments.Where(s => s.Geometry.Yl < activeSegment.Geometry.Yl);

            if (!segments.Any())
            {
                return DefaultLevelToeDike;
            }

            List<RevetmentSegment> segmentsBySegmentType = segments.Where(s => s.SegmentType == type).ToList();

            if (!segmentsBySegmentType.Any())
            {
                return DefaultLevelToeDike;
            }

            return segmentsBySegmentType.Max(segment => segment.Geometry.UpperBoundary);
        }

        public bool IsElementBinnenZijde(SegmentTypes type)
        {
            return new BinnenSegment().IsSatisfiedBy(type);
        }

        public bool IsElementTrueBinnenZijde(SegmentTypes type)
        {
            return new TrueBinnenSegment().IsSatisfiedBy(type);
        }

        /// <summary>
        /// These overloads filter by transition structure type. The activeSegment variant only
        /// looks at segments landward of it by Yl.
        /// </summary>
        public IEnumerable<RevetmentSegment> GetSegmentsByBovensteOvergangsConstructieType(TransitionStructureType type)
        {
            return RevetmentSegments.Where(s => s.TranisitionStructureType == type).ToList();
        }

        public IEnumerable<RevetmentSegment> GetSegmentsByBovensteOvergangsConstructieType(
            AnyOfBovensteOvergangsConstructieType types,
            IEnumerable<RevetmentSegment> segments)
        {
            return segments.Where(s => types.IsSatisfiedBy(s.TranisitionStructureType)).ToList();
        }

        public IEnumerable<RevetmentSegment> GetSegmentsByBovensteOvergangsConstructieType(RevetmentSegment activeSegment, TransitionStructureType type)
        {
            IEnumerable<RevetmentSegment> segments = GetAllSegmentsAfter(activeSegment);

            if (!segments.Any())
            {
                return new List<RevetmentSegment>();
            }

            return segments.Where(s => s.TranisitionStructureType == type).ToList();
        }

        /// <summary>
        /// Filters by the block revetment type that DetermineSteenType assigns, so results depend
        /// on that step having run.
        /// </summary>
        public IEnumerable<RevetmentSegment> GetSegmentsByBlockRevetmentType(BlockRevetmentType type)
        {
            return RevetmentSegments.Where(s => s.BlockRevetmentType == type).ToList();
        }

        public IEnumerable<RevetmentSegment> GetSegmentsByBlockRevetmentType(
            RevetmentSegment activeSegment,
            BlockRevetmentType type)
        {
            IEnumerable<RevetmentSegment> segments = GetAllSegmentsAfter(activeSegment);

            if (!segments.Any())
            {
                return new List<RevetmentSegment>();
            }

            return segments.Where(s => s.BlockRevetmentType == type).ToList();
        }

        /// <summary>
        /// Returns null when the type does not occur, which GetdB turns into 100.
        /// </summary>
        public IEnumerable<RevetmentSegment> GetSegmentSetClosestToHToets(SegmentTypes type, double htoets)
        {
            IEnumerable<IEnumerable<RevetmentSegment>> setCollection = GetConsecutiveSegmentsBySegmentType(type);

            return GetSegmentSetClosestToHToets(setCollection, htoets);
        }

        public IEnumerable<IEnumerable<RevetmentSegment>> GetConsecutiveSegmentsBySegmentType(SegmentTypes type)
        {
            return GetConsecutiveSegmentsBySegmentType(RevetmentSegments, type);
        }
        /// <summary>
        /// Unlike GetSegmentsBySegmentType, this returns only the leading run: it stops at the
        /// first segment whose type does not match, so a matching segment after a gap is left out.
        /// </summary>
        public IEnumerable<RevetmentSegment> GetSegmentsBySegmentTypes(AnyOfSegmentType types)
        {
            var segments = new List<RevetmentSegment>();
            foreach (RevetmentSegment segment in RevetmentSegments)
            {
                if (!types.IsSatisfiedBy(segment.SegmentType))
                {
                    return segments;
                }

                segments.Add(segment);
            }

            return segments;
        }

        public IEnumerable<RevetmentSegment> GetSegmentsBySegmentType(AnyOfSegmentType types)
        {
            return RevetmentSegments.Where(s => types.IsSatisfiedBy(s.SegmentType)).ToList();
        }

        public IEnumerable<RevetmentSegment> GetSegmentsBySegmentType(SegmentTypes type)
        {
            return RevetmentSegments.Where(s => s.SegmentType == type).ToList();
        }

        public IEnumerable<RevetmentSegment> GetSegmentsBySegmentTypeAfterSegment(RevetmentSegment activeSegment, AnyOfSegmentType types)
        {
            IEnumerable<RevetmentSegment> segments = GetAllSegmentsAfter(activeSegment);

            if (!segments.Any())
            {
                return new List<RevetmentSegment>();
            }

            return segments.Where(s => types.IsSatisfiedBy(s.SegmentType)).ToList();
        }

        /// <summary>
        /// Delegates to the list extension with an extra predicate, as GetZbb does.
        /// </summary>
        public IEnumerable<RevetmentSegment> GetSegmentsBySegmentType(AnyOfSegmentType typeSpecification, Func<RevetmentSegment, bool> predicate)
        {
            return RevetmentSegments.GetSegmentsBySegmentType(typeSpecification, predicate);
        }

        /// <summary>
        /// Assigns each segment a block revetment type from its cover-layer material code and
        /// sub-soil types. The type is reset to Unknown first, so a combination not listed below
        /// leaves it Unknown.
        /// </summary>
        public void DetermineSteenType()
        {
            foreach (RevetmentSegment segment in revetmentSegments)
            {
                double coverLayerTypeCode = segment.GetCoverLayer().CoverLayerData.CoverLayerMaterial.Code();

                segment.BlockRevetmentType = BlockRevetmentType.Unknown;

                var breukSteenType = new AnyOfSpecification<double>(10, 11, 11.1, 11.2, 11.3, 11.4, 11.5, 11.6, 11.7, 11.51, 11.03, 11.13, 11.23, 11.33, 11.43, 11.53, 11.63, 11.73);
                var bazaltType = new AnyOfSpecification<double>(26, 26.01, 26.02, 26.03, 26.1, 26.11, 26.12, 26.13, 27, 27.01, 27.02, 27.03, 27.09, 27.1, 27.2, 27.3, 27.4, 27.5, 27.6, 27.7, 27.8, 27.9, 27.11, 27.21, 27.31, 27.41, 27.51, 27.61, 27.71, 27.81, 27.91, 27.12, 27.22, 27.32, 27.42, 27.52, 27.62, 27.72, 27.82, 27.92, 27.13, 27.23, 27.33, 27.43, 27.53, 27.63, 27.73, 27.83, 27.93, 27.19, 27.29, 27.39, 27.49, 27.59, 27.69, 27.79, 27.89, 27.99, 28, 28.01, 28.02, 28.03, 28.11, 28.21, 28.3, 28.31, 28.32, 28.33, 28.4, 28.41, 28.42, 28.43, 28.5, 28.51, 28.52, 28.53, 29, 29.03, 32, 32.03, 37, 37.01, 37.02, 37.03, 37.09, 37.1, 37.11, 37.12, 37.13, 37.19);
                var gZmSteenType = new AnyOfSpecification<double>(12, 13);
                var zLmZsZdgType = new AnyOfSpecification<double>(28.6, 28.61, 28.62, 28.63, 28.1, 28.12, 28.13, 28.2, 28.22, 28.23);

                var subsoilTypes = new AnyOfSpecification<SubSoilType>(SubSoilType.BrokenGravel, SubSoilType.BrickRubble, SubSoilType.Slag, SubSoilType.Gravel, SubSoilType.MineStone);
                var subsoilTypesSpecial = new AnyOfSpecification<SubSoilType>(SubSoilType.Geotextiel, SubSoilType.SandAsphalt);
                var subsoilTypeClay = new AnyOfSpecification<SubSoilType>(SubSoilType.Clay);

                bool isPba = segment.HasCoverLayerMaterialPBAOverlaging();

                // For these codes, a granular sub-soil is checked before the special and the clay
                // sub-soils, so a segment whose sub-soil list matches several of them gets the
                // first match.
                if (breukSteenType.IsSatisfiedBy(coverLayerTypeCode) || bazaltType.IsSatisfiedBy(coverLayerTypeCode))
                {
                    if (subsoilTypes.IsSatisfiedByList(segment.GetSubSoilType()))
                    {
                        segment.BlockRevetmentType = BlockRevetmentType.Three;
                        // In a safety assessment, rubble with granular sub-soil is refined by the
                        // spacer experience: Insufficient, Doubtful or Unknown give Nine, while
                        // None or Good keep Three.
                        if (breukSteenType.IsSatisfiedBy(coverLayerTypeCode) && segment.GetAnalysisType() == AnalysisType.SafetyAssessment)
                        {
                            var spacerNF =
                                new AnyOfSpecification<ExperienceSpacerTypes>(
                                    ExperienceSpacerTypes.Insufficient,
                                    ExperienceSpacerTypes.Doubtful,
                                    ExperienceSpacerTypes.Unknown);

                            var spacerZG =
                                new AnyOfSpecification<ExperienceSpacerTypes>(
                                    ExperienceSpacerTypes.None,
                                    ExperienceSpacerTypes.Good);

                            if (spacerNF.IsSatisfiedBy(segment.Experience.Spacers))
                            {
                                segment.BlockRevetmentType = BlockRevetmentType.Nine;
                            }
                            else if (spacerZG.IsSatisfiedBy(segment.Experience.Spacers))
                            {
                                segment.BlockRevetmentType = BlockRevetmentType.Three;
                            }
                        }
                    }
                    else if (subsoilTypesSpecial.IsSatisfiedByList(segment.GetSubSoilType()))
                    {
                        segment.BlockRevetmentType = BlockRevetmentType.One;
                    }
                    else if (subsoilTypeClay.IsSatisfiedByList(segment.GetSubSoilType()))
                    {
                        segment.BlockRevetmentType = BlockRevetmentType.Two;
                    }
                }
                else if (gZmSteenType.IsSatisfiedBy(coverLayerTypeCode))
                {
                    var subsoilTypesExcludingSpecialCases =
                        new AnyOfSpecification<SubSoilType>(
                            SubSoilType.BrokenGravel,
                            SubSoilType.BrickRubble,
                            SubSoilType.Slag,
                            SubSoilType.Gravel,
                            SubSoilType.MineStone);

                    var subsoilTypeGeotextile = new AnyOfSpecification<SubSoilType>(SubSoilType.Geotextiel);

                    var subsoilTypesClayOrSandAsphalt = new AnyOfSpecification<SubSoilType>(SubSoilType.Clay, SubSoilType.SandAsphalt);

                    if (subsoilTypesExcludingSpecialCases.IsSatisfiedByList(segment.GetSubSoilType()))
                    {
                        segment.BlockRevetmentType = BlockRevetmentType.Six;
                    }
                    else if (subsoilTypeGeotextile.IsSatisfiedByList(segment.GetSubSoilType()))
                    {
                        segment.BlockRevetmentType = BlockRevetmentType.Four;
                    }
                    else if (subsoilTypesClayOrSandAsphalt.IsSatisfiedByList(segment.GetSubSoilType()))
                    {
                        segment.BlockRevetmentType = BlockRevetmentType.Five;
                    }
                }
                else if (zLmZsZdgType.IsSatisfiedBy(coverLayerTypeCode))
                {
                    segment.BlockRevetmentType = BlockRevetmentType.Seven;
                }
                else if (new AnyOfSpecification<double>(17).IsSatisfiedBy(coverLayerTypeCode))
                {
                    if (new AnyOfSpecification<SubSoilType>(SubSoilType.Clay).IsSatisfiedByList(segment.GetSubSoilType()))
                    {
                        segment.BlockRevetmentType = BlockRevetmentType.Eight;
                    }
                }
                else if (new AnyOfSpecification<double>(25.1).IsSatisfiedBy(coverLayerTypeCode))
                {
                    // A negative slope, or a slope below 1/9 on a cross-section whose only segment
                    // this is, logs an error and leaves the type Unknown. Otherwise it becomes
                    // Ten.
                    if (segment.TangentSlopeAngle < 0.0)
                    {
                        LogAppender.LogError(segment, ResourceManager.GetResourceString("ErrorBreuksteenNietOpBinnentaludID"));
                    }
                    else if ((segment.TangentSlopeAngle < 0.1111111111111111) &&
                             IsFirstSegment(segment) && (revetmentSegments.Count == 1))
                    {
                        LogAppender.LogError(segment, ResourceManager.GetResourceString("ErrorTeenbestortingNietZonderBoventaludID"));
                    }
                    else
                    {
                        segment.BlockRevetmentType = BlockRevetmentType.Ten;
                    }
                }
                else if (new AnyOfSpecification<double>(35).IsSatisfiedBy(coverLayerTypeCode))
                {
                    // Becomes Eleven only in a safety assessment. It needs ParentArea to be set.
                    segment.BlockRevetmentType = BlockRevetmentType.Unknown;
                    if (ParentArea.AreaInfo.AnalysisType == AnalysisType.SafetyAssessment)
                    {
                        segment.BlockRevetmentType = BlockRevetmentType.Eleven;
                    }
                }

                // An Eleven segment with a PBA cover in a safety assessment logs an error when the
                // area does not mark PBA as present.
                if (segment.BlockRevetmentType == BlockRevetmentType.Eleven && isPba)
                {
                    if (ParentArea.AreaInfo.AnalysisType.Equals(AnalysisType.SafetyAssessment) && !ParentArea.AreaInfo.IsPBAPresent)
                    {
                        this.LogAppender.LogError(segment, ResourceManager.GetResourceString("ErrorIsPBAPresentInvalidValueID"));
                    }
                }

                // Runs last, so outside a safety assessment a PBA cover resets any type chosen
                // above to Unknown.
                if (isPba)
                {
                    if (!ParentArea.AreaInfo.AnalysisType.Equals(AnalysisType.SafetyAssessment))
                    {
                        segment.BlockRevetmentType = BlockRevetmentType.Unknown;
                    }
                }
            }
        }

        /// <summary>
        /// Takes the normative water level from HydraulicCondition, which must be set. The crest
        /// height passed on is the same highest upper boundary as maxZBoven.
        /// </summary>
        public void DetermineSegmentType()
        {
            double maxZBoven = GetMaxZBoven();

            double minTaludHelling = GetMinTaludHelling();

            double hToets = HydraulicCondition.NormativeWaterLevel;

            double hCrest = GetMaxZBoven();

            DetermineSegmentType(maxZBoven, minTaludHelling, hToets, hCrest);
        }

        /// <summary>
        /// Only segments whose cross-section type is still Unknown are changed. Each starts as Dike
        /// and the first matching rule overrides that, so a profile with only landward-falling
        /// slopes logs an error and reverts to Unknown.
        /// </summary>
        public void DetermineConstructionType()
        {
            bool slopesNegative = SignSlopeTaludNegative();
            bool slopesMixed = SignSlopeTaludMixed();
            foreach (RevetmentSegment segment in RevetmentSegments)
            {
                if (segment.CrossSectionType == CrossSectionType.Unknown)
                {
                    segment.SetCrossSectionType(CrossSectionType.Dike);

                    if (slopesNegative)
                    {
                        LogAppender.LogError(segment, ResourceManager.GetResourceString("ErrorAlleenBinnenTaludID"));
                        segment.SetCrossSectionType(CrossSectionType.Unknown);
                    }
                    else if (segment.Geometry.TangentSlopeAngle < 0.0 || (segment.SegmentType == SegmentTypes.BinnenBerm))
                    {
                        LogAppender.LogWarning(segment, ResourceManager.GetResourceString("WarningBinnenTaludAlsHavendamGeToetstID"));
                        segment.SetCrossSectionType(CrossSectionType.Breakwater);
                    }
                    else if (segment.SegmentType == SegmentTypes.Kruin)
                    {
                        LogAppender.LogWarning(segment, ResourceManager.GetResourceString("WarningBinnenTaludAlsHavendamGeToetstID"));
                        segment.SetCrossSectionType(CrossSectionType.Breakwater);
                    }
                    else if (slopesMixed)
                    {
                        // With mixed slopes the type stays Dike, but a warning is logged when the
                        // crest is not high enough, for example a water level of 4 and a runup of
                        // 2 give a limit of 4 + 1.6 = 5.6.
                        if (CrestHeight <= HydraulicCondition.NormativeWaterLevel + 0.8 * segment.RunupZTwoProcent)
                        {
                            LogAppender.LogWarning(segment, ResourceManager.GetResourceString("WarningBekledingGetoetsAlsOpDijkID"));
                        }
                    }
                    else if (segment.CrossSectionType == CrossSectionType.Unknown)
                    {
                        // This branch can only be reached after the Dike assignment above, so it
                        // does not change the type.
                        segment.SetCrossSectionType(CrossSectionType.Dike);
                    }
                }
            }
        }

        public void DetermineRunup()
        {
            // One Runup instance is reused for every segment in list order.
            var algorithm = new Runup();

            foreach (RevetmentSegment segment in RevetmentSegments)
            {
                algorithm.Calculate(segment);
            }
        }

        internal double Hs(string key, double hMWS)
        {
            return HydraulicCondition.GetSignificantWaveHeight(key, hMWS);
        }

        internal double Tp(string key, double hMWS)
        {
            return HydraulicCondition.GetPeakPeriod(key, hMWS);
        }

        internal double WaveAngle(string key, double betaDijkNormaal, double hMWS)
        {
            return this.HydraulicCondition.GetWaveAngle(key, betaDijkNormaal, hMWS);
        }

        /// <summary>
        /// Measures each run by the distance between h and the midpoint of its lowest and highest
        /// level and returns the run with the smallest distance. Runs at equal distance keep the
        /// first one, because later duplicate keys are not added.
        /// </summary>
        internal IEnumerable<RevetmentSegment> GetSegmentSetClosestToHToets(
            IEnumerable<IEnumerable<RevetmentSegment>> setCollection,
            double htoets)
        {
            double minimum = double.MaxValue;

            if (!setCollection.Any())
            {
                return null;
            }

            var collection = new SortedDictionary<double, IEnumerable<RevetmentSegment>>();

            foreach (var set in setCollection)
            {
                double low = set.Min(s => s.Geometry.LowerBoundary);
                double high = set.Max(s => s.Geometry.UpperBoundary);

                double center = (low + high) / 2.0;
                double distance = Math.Abs(htoets - center);

                if (minimum > distance)
                {
                    minimum = distance;
                }

                // When two runs have the same distance, the later one is dropped.
                if (!collection.ContainsKey(distance))
                {
                    collection.Add(distance, set);
                }
            }

            if (collection.Count <= 0)
            {
                return null;
            }

            return collection[minimum];
        }

        /// <summary>
        /// Sorts the segments of the type by Yr and starts a new run whenever
        /// Geometry.IsConsecutive fails against the previous one, so two berms separated by a slope
        /// form two runs. An empty result means the type does not occur.
        /// </summary>
        internal IEnumerable<IEnumerable<RevetmentSegment>> GetConsecutiveSegmentsBySegmentType(
            IEnumerable<RevetmentSegment> segments,
            SegmentTypes type)
        {
            if (segments == null)
            {
                throw new ArgumentNullException("segments");
            }

            var intermediate =
                segments.GetSegmentsBySegmentType(type).OrderBy(s => s.Geometry.Yr);
            var structure = new List<HashSet<RevetmentSegment>>();

            var set = new HashSet<RevetmentSegment>();
            Geometry previous = null;
            foreach (RevetmentSegment segment in intermediate)
            {
                if (previous == null)
                {
                    structure.Add(set);
                }
                else if (!(segment.Geometry.IsConsecutive(previous)))
                {
                    set = new HashSet<RevetmentSegment>();
                    structure.Add(set);
                }

                set.Add(segment);
                previous = segment.Geometry;
            }

            return structure;
        }
        /// <summary>
        /// The order is required: crests must be known before the seaward and landward berm checks,
        /// and the remaining slopes are typed relative to the berms found. Each step only looks at
        /// segments still typed Unknown.
        /// </summary>
        internal void DetermineSegmentType(double maxZBoven, double minTaludHelling, double hToets, double hCrest)
        {
            // determine the segment type for each segment based on slope and zb
            DetermineCrestSegmentType(maxZBoven, minTaludHelling, hToets, hCrest);

            DetermineSeaSideBermSegmentType();

            DetermineLandSideBermSegmentType();

            DetermineRemainingSegmentType();
        }

        /// <summary>
        /// Compares with the first segment in list order. It is false for any segment when the list
        /// is empty.
        /// </summary>
        internal bool IsFirstSegment(RevetmentSegment segment)
        {
            return (segment == GetFirstSegment());
        }

        /// <summary>
        /// Only derives a toe level while LevelToeDike still holds the Double.MaxValue marker. A
        /// value given through SetLevelToeDike is kept.
        /// </summary>
        private void DetermineZBodem()
        {
            if (!LevelToeDike.AlmostEquals(DefaultLevelToeDike))
            {
                // no action
                return;
            }

            // Caps the lowest outer-slope level at 0: -2.5 stays -2.5, 1.2 becomes 0.0, and
            // without outer-slope segments MaxValue also becomes 0.0.
            zbodem = Math.Min(GetZBodemBuitenTalud() ?? DefaultLevelToeDike, 0.0);
            
            LogAppender.LogInfo(
                this,
                string.Format(
                    ResourceManager.GetResourceString("DefaultZBodemValueSetID"),
                    zbodem));
        }

        /// <summary>
        /// These slope-sign checks use Min/Max over all segments, which throw on an empty list.
        /// </summary>
        internal bool SignSlopeTaludPositive()
        {
            return revetmentSegments.Min(s => s.Geometry.TangentSlopeAngle) >= 0.0;
        }

        internal bool SignSlopeTaludNegative()
        {
            return revetmentSegments.Max(s => s.Geometry.TangentSlopeAngle) < 0.0;
        }

        /// <summary>
        /// Mixed means at least one slope is negative and at least one is positive. A slope of
        /// exactly 0 does not count as positive here.
        /// </summary>
        internal bool SignSlopeTaludMixed()
        {
            double max = revetmentSegments.Max(s => s.Geometry.TangentSlopeAngle);

            return
                !SignSlopeTaludPositive()
                && max > 0.0;
        }

        /// <summary>
        /// Stores the appender and copies it to every segment currently in the list, to the
        /// hydraulic condition when it takes an appender, and to each of its scenarios that does.
        /// </summary>
        private void SetLogAppender(Action<LogMessage> value)
        {
            logAppender = value;

            foreach (RevetmentSegment segment in revetmentSegments)
            {
                segment.LogAppender = value;
            }

            if (this.HydraulicCondition != null)
            {
                var hydraulicLogAppender = this.HydraulicCondition as ILogAppender;
                if (hydraulicLogAppender != null)
                {
                    hydraulicLogAppender.LogAppender = LogAppender;
                }

                foreach (string key in this.HydraulicCondition.GetHydraulicScenarioKeys())
                {
                    var scenario = this.HydraulicCondition.GetHydraulicScenario(key) as ILogAppender;
                    if (scenario != null)
                    {
                        scenario.LogAppender = LogAppender;
                    }
                }
            }
        }

        /// <summary>
        /// Used when a new hydraulic condition is assigned. An ILogAppender target receives the
        /// current appender when one exists. Otherwise, if it is also an ILogAppenderProvider, it
        /// gets a delegate that reads LogAppender when called, so an appender set later is still
        /// seen.
        /// </summary>
        private void SetLogAppender(object value)
        {
            var logTarget = value as ILogAppender;
            if (logTarget != null)
            {
                if (LogAppender != null)
                {
                    logTarget.LogAppender = LogAppender;
                    return;
                }

                var logAppenderProvider = value as ILogAppenderProvider;
                if (logAppenderProvider != null)
                {
                    logAppenderProvider.LogAppenderProvider = () => LogAppender;
                }
            }
        }

        /// <summary>
        /// Returns the lowest lower boundary strictly above hMWS_i + x_fiwmax * tana_fict_i, or
        /// CInvalid when no segment lies above that level.
        /// </summary>
        private double SelectZoVoorSegmentTypes(IEnumerable<RevetmentSegment> segments, double hMWS_i, double tana_fict_i, double x_fiwmax)
        {
            double lowerbound = hMWS_i + x_fiwmax * tana_fict_i;

            if (!segments.Any())
            {
                return InvalidValues.CInvalid;
            }

            IEnumerable<RevetmentSegment> segmentsAbove = segments.Where(s => s.Geometry.LowerBoundary > lowerbound);

            if (!segmentsAbove.Any())
            {
                return InvalidValues.CInvalid;
            }

            return segmentsAbove.Min(s => s.Geometry.LowerBoundary);
        }

        /// <summary>
        /// Same level as SelectZoVoorSegmentTypes, but compares upper boundaries and returns the
        /// lowest one above it.
        /// </summary>
        private double SelectZbVoorOvergangen(IEnumerable<RevetmentSegment> overgangen, double hMWS_i, double tana_fict_i, double x_fiwmax)
        {
            double lowerbound = hMWS_i + x_fiwmax * tana_fict_i;

            if (!overgangen.Any())
            {
                return InvalidValues.CInvalid;
            }

            IEnumerable<RevetmentSegment> segments = overgangen.Where(s => s.Geometry.UpperBoundary > lowerbound);

            if (!segments.Any())
            {
                return InvalidValues.CInvalid;
            }

            return segments.Min(s => s.Geometry.UpperBoundary);
        }

        /// <summary>
        /// Landward means a larger Yl, which is not necessarily a later list position.
        /// </summary>
        private IEnumerable<RevetmentSegment> GetAllSegmentsAfter(RevetmentSegment activeSegment)
        {
            return RevetmentSegments.Where(s => s.Geometry.Yl > activeSegment.Geometry.Yl);
        }

        /// <summary>
        /// Runs the safety-factor check first, then the two geometry parts, and returns their
        /// results in that order.
        /// </summary>
        private IEnumerable<ValidationResult> SetDependentParameters()
        {
            var result = new List<ValidationResult>();

            result.AddRange(SetAndValidateSafetyFactorsParameters());

            result.AddRange(SetAndValidateGeometryParametersPartOne());

            result.AddRange(SetAndValidateGeometryParametersPartTwo());

            return result;
        }

        private IEnumerable<ValidationResult> SetAndValidateSafetyFactorsParameters()
        {
            var resultList = new List<ValidationResult>();

            if (GetSafetyFactors() == null)
            {
                resultList.Add(
                    new ValidationResult
                        {
                            MessageType = ValidationResultType.Error, 
                            Subject = this, 
                            Tag = this, 
                            Text = ResourceManager.GetResourceString("ErrorNoSafetyFactorsAvailableID")
                        });
            }

            return resultList;
        }

        private IEnumerable<ValidationResult> SetAndValidateGeometryParametersPartOne()
        {
            var list = new List<ValidationResult>();

            if (RevetmentSegments.Any())
            {
                // An error when the seaward segment is flatter than 1/9 and starts more than 0.2
                // above the toe level, for example a lower boundary of 1.5 with a toe of 1.0.
                if (((RevetmentSegments.ToList()).First().Geometry.TangentSlopeAngle < 0.1111111111111111) &&
                    ((RevetmentSegments.ToList()).First().Geometry.LowerBoundary - LevelToeDike > 0.2))
                {
                    list.Add(
                        new ValidationResult
                            {
                                MessageType = ValidationResultType.Error,
                                Subject = (RevetmentSegments.ToList()).First(),
                                Tag = (RevetmentSegments.ToList()).First(),
                                Text = ResourceManager.GetResourceString("ErrorMeestZeewaartseTanaID")
                            });
                }

                // The last segment may not be steeper than 0.5, with a small tolerance. This is
                // reported as an error.
                if ((RevetmentSegments.ToList()).Last().Geometry.TangentSlopeAngle > 0.5000000001)
                {
                    list.Add(
                        new ValidationResult
                            {
                                MessageType = ValidationResultType.Error,
                                Subject = (RevetmentSegments.ToList()).Last(),
                                Tag = (RevetmentSegments.ToList()).Last(),
                                Text = ResourceManager.GetResourceString("WarningCheckStabilityToeID")
                            });
                }

                if (!IsSegmentSequenceMonotonic())
                {
                    list.Add(
                        new ValidationResult
                            {
                                MessageType = ValidationResultType.Error,
                                Subject = (RevetmentSegments.ToList()).First(),
                                Tag = (RevetmentSegments.ToList()).First(),
                                Text = ResourceManager.GetResourceString("ErrorSegmentSequenceIncorrectID")
                            });
                }
            }

            return list;
        }

        /// <summary>
        /// Accepts equal Yl values. Only a strict decrease, such as Yl 0, 5, 4, breaks the order.
        /// </summary>
        private bool IsSegmentSequenceMonotonic()
        {
            if (RevetmentSegments.Count() <= 1)
            {
                return true;
            }

            return
                !RevetmentSegments.Zip(RevetmentSegments.Skip(1), (x, y) => y.Geometry.Yl < x.Geometry.Yl).Any(decreasing => decreasing);
        }

        private IEnumerable<ValidationResult> SetAndValidateGeometryParametersPartTwo()
        {
            var validationResult = new List<ValidationResult>();

            // if kuil
            for (int index = 0; index < RevetmentSegments.Count(); index++)
            {
                // A segment rising landward right after a falling one forms a pit in the profile,
                // and each such point gives an error.
                if (index > 0 && revetmentSegments[index].Geometry.TangentSlopeAngle > 0.0 && revetmentSegments[index - 1].Geometry.TangentSlopeAngle < 0.0)
                {
                    validationResult.Add(
                            new ValidationResult
                            {
                                MessageType = ValidationResultType.Error,
                                Subject = revetmentSegments[index],
                                Tag = revetmentSegments[index],
                                Text = ResourceManager.GetResourceString("ErrorKuilInProfielID")
                            });
                }
            }

            validationResult.AddRange(SetAndValidateGeometryParametersPartThree());

            return validationResult;
        }

        private IEnumerable<ValidationResult> SetAndValidateGeometryParametersPartThree()
        {
            var validationResult = new List<ValidationResult>();

            for (int index = 0; index < RevetmentSegments.Count(); index++)
            {
                if (index > 0)
                {
                    // Neighbouring segments must meet within 0.05 in height and in Y, for example
                    // Zr 3.00 followed by Zl 3.08 differ by 0.08 and give an error.
                    if (Math.Abs(revetmentSegments[index].Geometry.Zl - revetmentSegments[index - 1].Geometry.Zr) > 0.05)
                    {
                        validationResult.Add
                                (
                                new ValidationResult
                                {
                                    MessageType = ValidationResultType.Error,
                                    Subject = revetmentSegments[index],
                                    Tag = revetmentSegments[index],
                                    Text = ResourceManager.GetResourceString("ErrorSegmentsDoNotConnectID")
                                });
                    }

                    if (Math.Abs(revetmentSegments[index].Geometry.Yl - revetmentSegments[index - 1].Geometry.Yr) > 0.05)
                    {
                        validationResult.Add
                                (
                                new ValidationResult
                                {
                                    MessageType = ValidationResultType.Error,
                                    Subject = revetmentSegments[index],
                                    Tag = revetmentSegments[index],
                                    Text = ResourceManager.GetResourceString("ErrorSegmentsDoNotConnectID")
                                });
                    }
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Only the owning cross-section may remove a segment. Otherwise an ArgumentException is
        /// thrown and nothing changes.
        /// </summary>
        private void DoRemoveSegment(RevetmentSegment segment)
        {
            if (segment.ParentCrossSectionInfo != this)
            {
                throw new ArgumentException(
                    "cannot remove cross section info from dike selection because this dike selection is not set as the parent of the cross section");
            }

            segment.ParentCrossSectionInfo = null;
            revetmentSegments.Remove(segment);
        }

        private IEnumerable<RevetmentSegment> GetUnknownSegments()
        {
            return GetSegmentsBySegmentType(SegmentTypes.Unknown);
        }

        private void DetermineCrestSegmentType(double maxZBoven, double minTaludHelling, double hToets, double hCrest)
        {
            // GetSegmentsBySegmentType returns a copied list, so changing SegmentType inside the
            // loop does not disturb the enumeration.
            IEnumerable<RevetmentSegment> unknown = GetUnknownSegments();

            foreach (RevetmentSegment segment in unknown)
            {
                double hs = segment.Hs(hToets);
                Geometry geometry = segment.Geometry;

                // A crest candidate reaches the highest upper boundary within 1e-10 and has a
                // slope between -1/9 and 1/9.
                if ((Math.Abs(maxZBoven - geometry.UpperBoundary) < 1.0e-10)
                   && (geometry.TangentSlopeAngle >= -0.1111111111111111)
                   && (geometry.TangentSlopeAngle <= 0.1111111111111111))
                {
                    // It becomes Kruin when the crest lies above water level plus wave height,
                    // when any slope in the profile is negative, or when the segment is a
                    // breakwater.
                    if ((hCrest > hToets + hs) || (minTaludHelling < 0.0) || (segment.CrossSectionType == CrossSectionType.Breakwater))
                    {
                        segment.SegmentType = SegmentTypes.Kruin;
                        crests.Add(segment);
                    }
                }
            }
        }

        private void DetermineSeaSideBermSegmentType()
        {
            IEnumerable<RevetmentSegment> unknown = GetUnknownSegments();

            foreach (RevetmentSegment segment in unknown)
            {
                Geometry geometry = segment.Geometry;

                // need to do this as soon as the crests collection contains segments
                if ((crests.Count <= 0) || segment.IsBeforeSegment(crests[0]))
                {
                    // Seaward berms are flat or gently rising segments, with slope from 0 up to
                    // 1/9, that lie before the first crest.
                    if ((geometry.TangentSlopeAngle >= 0.0)
                        && (geometry.TangentSlopeAngle <= 0.1111111111111111))
                    {
                        RevetmentSegment actualFirstWithNegativeSlope =
                            RevetmentSegments.FirstOrDefault(s => s.Geometry.TangentSlopeAngle < 0.0);

                        // The segment must also not lie after the first segment with a negative
                        // slope, so flat parts behind a landside slope are left for the landward
                        // check.
                        if ((actualFirstWithNegativeSlope == null) || (segment.Location() <= actualFirstWithNegativeSlope.Location()))
                        {
                            segment.SegmentType = SegmentTypes.BuitenBerm;
                            buitenberms.Add(segment);
                        }
                    }
                }
            }
        }

        private void DetermineLandSideBermSegmentType()
        {
            IEnumerable<RevetmentSegment> unknown = GetUnknownSegments();

            foreach (RevetmentSegment segment in unknown)
            {
                Geometry geometry = segment.Geometry;

                // Landward berms are only looked for when there is no crest or the last crest is
                // not the final segment, so some profile remains behind the crest.
                if (crests.Count <= 0 || crests[crests.Count - 1] != GetLastSegment())
                {
                    if ((geometry.TangentSlopeAngle <= 0.0)
                       && (geometry.TangentSlopeAngle >= -0.1111111111111111))
                    {
                        segment.SegmentType = SegmentTypes.BinnenBerm;
                        binnenberms.Add(segment);
                    }
                }
            }
        }

        /// <summary>
        /// determine the type of the last rest segments
        /// they should be located either left or right
        /// left becomes type binnen, right becomes onderbeloop
        /// except when it is at a left side below a overlaandsheid (kruin)
        /// </summary>
        private void DetermineRemainingSegmentType()
        {
            foreach (RevetmentSegment segment in RevetmentSegments)
            {
                if (segment.SegmentType == SegmentTypes.Unknown)
                {
                    if ((segment.Geometry.TangentSlopeAngle < -0.1111111111111111))
                    {
                        // if we don't have any berms on the landside, we take BOVEN, otherwise we need to do a check
                        if (binnenberms.Count == 0)
                        {
                            segment.SegmentType = SegmentTypes.BovenBeloopBinnen;
                        }
                        else if (binnenberms.Count > 0)
                        {
                            // Steep landside slopes before the first landward berm become
                            // BovenBeloopBinnen, and the others become OnderBeloopBinnen.
                            if (segment.IsBeforeSegment(binnenberms[0]))
                            {
                                segment.SegmentType = SegmentTypes.BovenBeloopBinnen;
                            }
                            else
                            {
                                segment.SegmentType = SegmentTypes.OnderBeloopBinnen;
                            }
                        }
                    }
                    else
                    {
                        // if we don't have any buitenberms on the seaside, take onder 
                        if (buitenberms.Count == 0)
                        {
                            segment.SegmentType = SegmentTypes.OnderBeloop;
                        }
                        else if (buitenberms.Count > 0)
                        {
                            // Seaward slopes are typed by position relative to the outer berms:
                            // before the first berm OnderBeloop, after the last BovenBeloop, and
                            // in between OnderBeloopBovenBeloop.
                            if (segment.IsBeforeSegment(buitenberms[0]))
                            {
                                segment.SegmentType = SegmentTypes.OnderBeloop;
                            }
                            else if (segment.IsAfterSegment(buitenberms[buitenberms.Count - 1]))
                            {
                                segment.SegmentType = SegmentTypes.BovenBeloop;
                            }
                            else
                            {
                                segment.SegmentType = SegmentTypes.OnderBeloopBovenBeloop;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts at 100. A breakwater segment or any landside element sets the crest height to the
        /// highest upper boundary. Otherwise it stays 100.
        /// </summary>
        private void CalculateCrestHeight()
        {
            this.CrestHeight = 100;
            if (this.RevetmentSegments.Any(segment => segment.CrossSectionType == CrossSectionType.Breakwater))
            {
                CrestHeight = GetMaxZBoven();
                return;
            }

            if (
                !this.RevetmentSegments.Any(
                    segment => this.IsElementBinnenZijde(segment.SegmentType)))
            {
                return;
            }

            CrestHeight = GetMaxZBoven();
        }

        /// <summary>
        /// Resets to 0 and adds the Width of each Kruin segment, so it stays 0 when no crest was
        /// found.
        /// </summary>
        private void CalculateCrestWidth()
        {
            this.CrestWidth = 0;
            foreach (RevetmentSegment segment in this.RevetmentSegments)
            {
                if (segment.SegmentType == SegmentTypes.Kruin)
                {
                    this.CrestWidth += segment.Width;
                }
            }
        }
        #endregion
    }
}
