/*
 * Models one segment of a revetment cross section. It holds the segment's imported attributes and
 * owns its layer profile, geometry and experience data. It answers calculation queries either from
 * its own cover layer data or by passing them to the parent cross section and its area settings.
 * Typed and string-based Set methods replace missing input with defaults and log that through a
 * log appender, which SetLogAppender also hands to the owned profile, geometry and experience.
 * Validation runs the top-layer checks first and stops early when the cover material is unknown or
 * unsuitable; otherwise it validates further and also adjusts state, such as the dike
 * configuration and clay quality, in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steentoets.Specification.Validation;
using Steentoets.Specification;
using Steentoets.Infrastructure;
using Steentoets.Data.Specifications;

namespace Steentoets.Data
{
    /// <summary>
    /// Serializable so segments can be stored with their parent data; the log appender field is
    /// excluded and has to be set again after deserialization.
    /// </summary>
    [Serializable]
    public class RevetmentSegment : ILogAppender
    {
        /// <summary>
        /// Set through SetAanlegJaar, which stores 0 when the value is null or equals the
        /// InvalidValues.CInvalid marker.
        /// </summary>
        private int aanlegJaar;
        /// <summary>
        /// Set through SetSchadeJaar, which stores 0 for a null value or one that InvalidValues
        /// reports as invalid.
        /// </summary>
        private int schadeJaar;
        private bool aredefaultssetgeoLayer;
        private DikeManagerJudgementTypes beheerdersOordeel;
        /// <summary>
        /// Backs ConfigurationStructure. It starts as Unknown and is set by
        /// SetConfigurationStructure or VBA_SetDijkOpbouw. SetAndValidateDijkOpbouw may overwrite
        /// it during validation, so reading it before and after Validation can give different
        /// values.
        /// </summary>
        private ConfigurationStructureType dijkopbouw = ConfigurationStructureType.Unknown;
        private CrossSectionType crossSectionType;
        /// <summary>
        /// Created lazily by SetDataImportMessages and null until then, which AreImportMessages
        /// treats the same as an empty list.
        /// </summary>
        private List<Message> dataimportmessages;
        /// <summary>
        /// Row positions recorded from the import source; this class only stores them and never
        /// reads them itself.
        /// </summary>
        private int startCrosssectionRowNumber;
        private int endCrossSectionRowNumber;
        private int excelRowNumber;
        private Experience experience;
        private Geometry geometry;
        /// <summary>
        /// Owning cross section. Most calculation queries below dereference it, and its
        /// ParentArea.AreaInfo, without a check, so they need the segment attached to a cross
        /// section with an area. Only GetAnalysisType and DetermineZoVoorSegmentType handle a null
        /// parent.
        /// </summary>
        private RevetmentCrossSectionInfo parentCrossSectionInfo;
        /// <summary>
        /// Not null after construction: the constructor creates a profile, and the RevetmentProfile
        /// setter rejects null.
        /// </summary>
        private RevetmentProfile revetmentProfile;
        private string toelichting = "";
        private TransitionStructureType typeBovensteOvergangConstructie;
        private int vlakNummer;
        private string verschilBeheerdersOordeel = "";
        /// <summary>
        /// Sop and niterations are filled by SetSop and SetIterations, which apply their defaults
        /// without logging.
        /// </summary>
        private double sop;
        private int niterations;

        /// <summary>
        /// Defaults written by the Set methods when input is missing or invalid. Most of those
        /// methods then log the default they applied; SetSop and SetIterations do not.
        /// </summary>
        private const int    DefaultRowNumber                    = 0;
        private const int    DefaultAanlegJaar                   = 0;
        private const int    DefaultSchadeJaar                   = 0;
        private const TransitionStructureType DefaultTransitionStructureType = TransitionStructureType.a0;
        private const Geometry DefaultGeometry                   = null;
        private const RevetmentProfile DefaultRevetmentProfile         = null;
        private const Experience DefaultExperience              = null;
        private const ConfigurationStructureType DefaultConfigurationStructure   = ConfigurationStructureType.Unknown;
        private const CrossSectionType DefaultCrossSectionType        = CrossSectionType.Unknown;
        private const DikeManagerJudgementTypes DefaultBeheerdersOordeel = DikeManagerJudgementTypes.None;
        private const string DefaultVerschilBeheerdersOordeel            = "";
        private const string DefaultToelichting                          = "";
        private const int DefaultVlakNummer = 0;
        private const double DefaultSop = 0.0;
        private const int DefaultNIterations = 0;

        /// <summary>
        /// Starts with an empty geometry, so IsSegmentDefinedCorrectly returns false until a real
        /// geometry is assigned. The new profile receives this segment as its owner. No log
        /// appender is set here, so LogAppender must be assigned before the Set methods are used
        /// for their logging to reach anyone.
        /// </summary>
        public RevetmentSegment()
        {
            SegmentType = SegmentTypes.Unknown;
            Geometry = Steentoets.Data.Geometry.Empty;
            RevetmentProfile = new RevetmentProfile(this);
            Experience = new Experience();
        }

        public bool AreDefaultsSetGeoLayer
        {
            get { return aredefaultssetgeoLayer; }
            set { aredefaultssetgeoLayer = value; }
        }

        public string DefaultsMessageGeoLayer { get; set; }

        public SegmentTypes SegmentType { get; set; }

        /// <summary>
        /// Decides which extra checks run. Six and Three require upper filter layer data in
        /// SetAndValidateFilterParameters, and any value other than Unknown enables the PBA checks
        /// in ValidatePBAToplayerAndOverlayer.
        /// </summary>
        public BlockRevetmentType BlockRevetmentType { get; set; }

        /// <summary>
        /// Plain setter: assigning a parent does not add this segment to the parent's
        /// RevetmentSegments list, which the ordering queries search.
        /// </summary>
        public RevetmentCrossSectionInfo ParentCrossSectionInfo
        {
            get { return parentCrossSectionInfo; }
            set { parentCrossSectionInfo = value; }
        }

        public int ExcelRowNumber
        {
            get { return excelRowNumber; }
            set { excelRowNumber = value; }
        }

        public int StartCrossSectionRowNumber
        {
            get { return startCrosssectionRowNumber; }
            set { startCrosssectionRowNumber = value; }
        }

        public int EndCrossSectionRowNumber
        {
            get { return endCrossSectionRowNumber; }
            set { endCrossSectionRowNumber = value; }
        }

        /// <summary>
        /// Assigning a new geometry does not pass on the log appender; assign LogAppender again
        /// afterwards if the new geometry should log.
        /// </summary>
        public Geometry Geometry
        {
            get { return geometry; }
            set { geometry = value; }
        }

        /// <summary>
        /// Private setter; callers go through SetVlakNummer, which applies the default for missing
        /// or invalid input.
        /// </summary>
        public int VlakNummer
        {
            get { return vlakNummer; }
            private set { vlakNummer = value; }
        }

        public int AanlegJaar
        {
            get { return aanlegJaar; }
            private set { aanlegJaar = value; }
        }

        public int SchadeJaar
        {
            get { return schadeJaar; }
            private set { schadeJaar = value; }
        }

        public ConfigurationStructureType ConfigurationStructure
        {
            get { return dijkopbouw; }
            private set { dijkopbouw = value; }
        }

        /// <summary>
        /// Internal setter. As with Geometry, a replaced experience object only receives the log
        /// appender on the next LogAppender assignment.
        /// </summary>
        public Experience Experience
        {
            get { return experience; }
            internal set { experience = value; }
        }

        /// <summary>
        /// Backed by typeBovensteOvergangConstructie and filled by SetTransitionStructureType or
        /// VBA_SetTypeBovensteOvergangsConstructie.
        /// </summary>
        public TransitionStructureType TranisitionStructureType
        {
            get { return typeBovensteOvergangConstructie; }
            private set { typeBovensteOvergangConstructie = value; }
        }

        /// <summary>
        /// The setter goes through SetRevetmentProfile, which throws ArgumentNullException for
        /// null.
        /// </summary>
        public RevetmentProfile RevetmentProfile
        {
            get { return revetmentProfile; }
            set { SetRevetmentProfile(value); }
        }

        public DikeManagerJudgementTypes DikeManagerJudgement
        {
            get { return beheerdersOordeel; }
            private set { beheerdersOordeel = value; }
        }

        public string VerschilBeheerdersOordeel
        {
            get { return verschilBeheerdersOordeel; }
            private set { verschilBeheerdersOordeel = value; }
        }

        public string Toelichting
        {
            get { return toelichting; }
            private set { toelichting = value; }
        }

        /// <summary>
        /// Filled by SetSop, which falls back to 0.0 for null without logging.
        /// </summary>
        public double Sop
        {
            get { return sop; }
            private set { sop = value; }
        }

        public int NIterations
        {
            get { return niterations; }
            private set { niterations = value; }
        }

        public CrossSectionType CrossSectionType
        {
            get { return crossSectionType; }
            private set { crossSectionType = value; }
        }

        /// <summary>
        /// Plain storage for wave and runup values; nothing in this class reads or computes these
        /// properties.
        /// </summary>
        public double SignificantWaveHeightAtNormativeLevel { get; set; }

        public double PeakPeriodAtNormativeLevel { get; set; }

        public double dbRunup { get; set; }

        public double BBermRunup { get; set; }

        public double LBermRunup { get; set; }

        public double TanaRunup { get; set; }

        public double ksi_op_toets { get; set; }

        public double RunupZTwoProcent { get; set; }

        /// <summary>
        /// Setting this goes through SetLogAppender, which also hands the same delegate to the
        /// profile, geometry and experience owned at that moment.
        /// </summary>
        public Action<LogMessage> LogAppender
        {
            get { return logAppender; }
            set { SetLogAppender(value); }
        }

        /// <summary>
        /// Not serialized, so a deserialized segment has a null appender until LogAppender is set
        /// again. The Set methods log through it when they apply a default.
        /// </summary>
        [NonSerialized]
        private Action<LogMessage> logAppender;

        /// <summary>
        /// Delegates to the profile; the same list drives the sand-asphalt and clay decisions in
        /// the clay and dike configuration checks.
        /// </summary>
        public IEnumerable<SubSoilType> GetSubSoilType()
        {
            return RevetmentProfile.GetSubSoilTypes();
        }

        /// <summary>
        /// A null value, or one that InvalidValues reports as invalid once widened to double,
        /// stores DefaultVlakNummer (0). It then logs an info message formatted with the stored
        /// value read back through the getter, so the message shows 0. Any other value is stored
        /// unchanged.
        /// </summary>
        public void SetVlakNummer(int? value)
        {
            if (false == value.HasValue || InvalidValues.IsInvalidDoubleValue(value.Value))
            {
                vlakNummer = DefaultVlakNummer;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString(LanguageConstants.DefaultVlakNummerValueIsSetID), VlakNummer));
            }
            else
            {
                vlakNummer = value.Value;
            }
        }

        /// <summary>
        /// Null or the InvalidValues.CInvalid marker stores 0 and logs it, with the marker matched
        /// by exact comparison. SetVlakNummer and SetSchadeJaar use
        /// InvalidValues.IsInvalidDoubleValue instead.
        /// </summary>
        public void SetAanlegJaar(int? value)
        {
            if (false == value.HasValue || 
                double.IsNaN(value.Value) || value.Value == InvalidValues.CInvalid)
            {
                aanlegJaar = DefaultAanlegJaar;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString(LanguageConstants.DefaultAanlegJaarValueIsSetID), AanlegJaar));
            }
            else
            {
                aanlegJaar = value.Value;
            }
        }

        /// <summary>
        /// Same rule as SetVlakNummer: a null or InvalidValues-invalid value becomes 0 and an info
        /// message is logged; otherwise the value is stored.
        /// </summary>
        public void SetSchadeJaar(int? value)
        {
            if (false == value.HasValue || InvalidValues.IsInvalidDoubleValue(value.Value))
            {
                schadeJaar = DefaultSchadeJaar;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString(LanguageConstants.DefaultSchadeJaarValueIsSetID), SchadeJaar));
            }
            else
            {
                schadeJaar = value.Value;
            }
        }

        /// <summary>
        /// Null becomes Unknown and is logged. Unknown is also what SetAndValidateDijkOpbouw treats
        /// as not chosen, so it may later derive a configuration from the clay layer.
        /// </summary>
        public void SetConfigurationStructure(ConfigurationStructureType? value)
        {
            if (false == value.HasValue)
            {
                dijkopbouw = DefaultConfigurationStructure;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString(LanguageConstants.DefaultDijkOpbouwValueIsSetID), dijkopbouw.ToString()));
            }
            else
            {
                dijkopbouw = value.Value;
            }
        }

        /// <summary>
        /// String entry point. Null applies the default directly and logs. Any other text is
        /// converted by DataTypesConverters and passed to SetConfigurationStructure, which then
        /// applies its own null rule to the converted result.
        /// </summary>
        public void VBA_SetDijkOpbouw(string value)
        {
            if (value == null)
            {
                dijkopbouw = DefaultConfigurationStructure;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString(LanguageConstants.DefaultDijkOpbouwValueIsSetID), dijkopbouw.ToString()));
            }
            else
            {
                SetConfigurationStructure(DataTypesConverters.ConvertToConfigurationStructureType(value));
            }
        }

        /// <summary>
        /// Null stores DefaultTransitionStructureType (a0) and logs its name; any other value is
        /// stored as given.
        /// </summary>
        public void SetTransitionStructureType(TransitionStructureType? value)
        {
            if (false == value.HasValue)
            {
                typeBovensteOvergangConstructie = DefaultTransitionStructureType;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString(LanguageConstants.DefaultTypeBovensteOvergangConstructieValueIsSetID), typeBovensteOvergangConstructie.ToString()));
            }
            else
            {
                typeBovensteOvergangConstructie = value.Value;
            }
        }

        /// <summary>
        /// Same pattern as VBA_SetDijkOpbouw: null is handled here, and other text goes through the
        /// converter into SetTransitionStructureType.
        /// </summary>
        public void VBA_SetTypeBovensteOvergangsConstructie(string value)
        {
            if (value == null)
            {
                typeBovensteOvergangConstructie = DefaultTransitionStructureType;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString(LanguageConstants.DefaultTypeBovensteOvergangConstructieValueIsSetID), typeBovensteOvergangConstructie.ToString()));
            }
            else
            {
                SetTransitionStructureType(DataTypesConverters.ConvertToTransitionStructureType(value));
            }
        }

        /// <summary>
        /// Replaces rather than appends. The list is created on first use and cleared when it
        /// already holds messages, then filled with the given ones, so an empty sequence leaves it
        /// empty. The messages argument must not be null because it is enumerated. The stored
        /// messages reappear as validation results through LogImportedMessages.
        /// </summary>
        public void SetDataImportMessages(IEnumerable<Message> messages)
        {
            if (dataimportmessages == null)
            {
                dataimportmessages = new List<Message>();
            }

            if (AreImportMessages())
            {
                dataimportmessages.Clear();
            }

            foreach (var message in messages)
            {
                dataimportmessages.Add(message);
            }
        }

        /// <summary>
        /// Null stores None and logs it; any value, None included, is otherwise stored as given.
        /// </summary>
        public void SetDikeManagerJudgement(DikeManagerJudgementTypes? value)
        {
            if (false == value.HasValue)
            {
                beheerdersOordeel = DefaultBeheerdersOordeel;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString(LanguageConstants.DefaultTypeBeheerderOordeelValueIsSetID), beheerdersOordeel.ToString()));
            }
            else
            {
                beheerdersOordeel = value.Value;
            }
        }

        /// <summary>
        /// String variant: null is handled here, and other text is converted and passed to
        /// SetDikeManagerJudgement.
        /// </summary>
        public void VBA_SetBeheerdersOordeel(string value)
        {
            if (value == null)
            {
                beheerdersOordeel = DefaultBeheerdersOordeel;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString(LanguageConstants.DefaultTypeBeheerderOordeelValueIsSetID), beheerdersOordeel.ToString()));
            }
            else
            {
                SetDikeManagerJudgement(DataTypesConverters.ConvertToDikeManagerJudgementTypes(value));
            }
        }

        /// <summary>
        /// Null becomes an empty string with an info log. An empty string passed in is stored
        /// without logging.
        /// </summary>
        public void SetVerschilBeheerdersOordeel(string value)
        {
            if (value == null)
            {
                verschilBeheerdersOordeel = DefaultVerschilBeheerdersOordeel;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString(LanguageConstants.DefaultVerschilBeheerdersOordeelValueIsSetID), verschilBeheerdersOordeel));
            }
            else
            {
                verschilBeheerdersOordeel = value;
            }
        }

        /// <summary>
        /// Same rule as SetVerschilBeheerdersOordeel: null becomes an empty string and is logged,
        /// while any other string, including an empty one, is stored silently.
        /// </summary>
        public void SetToelichting(string value)
        {
            if (value == null)
            {
                toelichting = DefaultToelichting;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString(LanguageConstants.DefaultToelichtingValueIsSetID), toelichting));
            }
            else
            {
                toelichting = value;
            }
        }

        /// <summary>
        /// Null falls back to 0.0 without logging, unlike most setters in this class.
        /// </summary>
        public void SetSop(double? value)
        {
            if (false == value.HasValue)
            {
                sop = DefaultSop;
            }
            else
            {
                sop = value.Value;
            }
        }

        /// <summary>
        /// Null falls back to 0 without logging.
        /// </summary>
        public void SetIterations(int? value)
        {
            if (false == value.HasValue)
            {
                niterations = DefaultNIterations;
            }
            else
            {
                niterations = value.Value;
            }
        }

        /// <summary>
        /// Null stores Unknown and logs its name.
        /// </summary>
        public void SetCrossSectionType(CrossSectionType? value)
        {
            if (false == value.HasValue)
            {
                crossSectionType = DefaultCrossSectionType;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString(LanguageConstants.DefaultCrossSectionTypeValueSetID), crossSectionType.ToString()));
            }
            else
            {
                crossSectionType = value.Value;
            }
        }

        /// <summary>
        /// String variant: null is handled here, and other text is converted and handed to
        /// SetCrossSectionType.
        /// </summary>
        public void VBA_SetCrossSectionType(string value)
        {
            if (value == null)
            {
                crossSectionType = DefaultCrossSectionType;
                LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString(LanguageConstants.DefaultCrossSectionTypeValueSetID), crossSectionType.ToString()));
            }
            else
            {
                SetCrossSectionType(DataTypesConverters.ConvertToCrossSectionType(value));
            }
        }

        /// <summary>
        /// False both for a list that was never created and for an empty one. SetDataImportMessages
        /// and LogImportedMessages use it to skip work.
        /// </summary>
        private bool AreImportMessages()
        {
            if (dataimportmessages == null)
            {
                return false;
            }
            return (dataimportmessages.ToList().Count() != 0);
        }
     

        /// <summary>
        /// Reads straight through the cover layer and its data, so it needs a segment that has a
        /// cover layer.
        /// </summary>
        public GroutedType GroutedType()
        {
            return GetCoverLayer().CoverLayerData.GroutedType;
        }

        /// <summary>
        /// Returns the cover layer's residual-strength safety factor only for a safety assessment.
        /// With no cover layer, or for any other analysis type, it returns the neutral factor 1.0.
        /// A segment without a parent counts as a safety assessment because GetAnalysisType falls
        /// back to that.
        /// </summary>
        public double SafetyFactorResidualStrength()
        {
            var coverLayer = GetCoverLayer();
            if (coverLayer == null)
            {
                return 1.0;
            }
            if (GetAnalysisType() == AnalysisType.SafetyAssessment)
            {
                return coverLayer.CoverLayerData.SafetyFactorResidualStrength;
            }
            return 1.0;
        }

        /// <summary>
        /// Returns 1.0 when there is no cover layer or no top-layer material; otherwise it returns
        /// the material's own stability factor.
        /// </summary>
        public double StabilityFactor()
        {
            if (GetCoverLayer() == null || GetTopLayerMaterial() == null)
            {
                return 1.0;
            }
            
            var topLayerMaterial = GetTopLayerMaterial();
            // A material with primary ID 27 or 37 and both secondary and tertiary IDs 0 logs the
            // WarningKiesTypeZetsteen warning. The factor of that material is still returned
            // afterwards.
            if (topLayerMaterial.PrimaryID == 27 || topLayerMaterial.PrimaryID == 37)
            {
                if (topLayerMaterial.SecondaryID == 0 && topLayerMaterial.TertiaryID == 0 )
                {
                    // Kies type Zetsteen.
                    LogAppender.LogWarning(this, ResourceManager.GetResourceString(LanguageConstants.WarningKiesTypeZetsteenID));
                }
            }

            return topLayerMaterial.GetStabilityFactor();
        }

        /// <summary>
        /// Checks, in this order, for a non-null and non-empty geometry, a profile and a cover
        /// layer. A freshly constructed segment fails on the empty geometry.
        /// </summary>
        public bool IsSegmentDefinedCorrectly()
        {
            if (Geometry == null)
            {
                return false;
            }
            if (Geometry.IsEmpty)
            {
                return false;
            }
            if (RevetmentProfile == null)
            {
                return false;
            }
            if (GetCoverLayer() == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects results in a fixed order. Several steps also change the segment: clay quality,
        /// dike configuration and clay layer values. Calling Validation can therefore alter data as
        /// well as report on it, and a second call may give different results than the first.
        /// </summary>
        public IEnumerable<ValidationResult> Validation(AnalysisType analysisType)
        {
            var validationResult = new List<ValidationResult>();
            validationResult.AddRange(SetAndValidateTopLayerType(analysisType));
            ValidateFilterLayers(validationResult);

            // The top-layer and filter results are always returned. If the material is missing or
            // unsuitable for a safety assessment, the method stops here, so the parameter,
            // geometry, profile, grouting, experience and PBA checks only run for a usable cover
            // material, which several of them read.
            if (GetTopLayerMaterial() == null || false == GetTopLayerMaterial().IsCoverLayerSuitableForSafetyAssessment())
            {
                return validationResult;
            }
            // Runs before the remaining checks, so these see any clay quality or configuration it
            // filled in.
            validationResult.AddRange(SetAndValidateParameters());
            validationResult.AddRange(geometry.Validation());
            validationResult.AddRange(revetmentProfile.Validation(GetCoverLayer().CoverLayerData.CoverLayerMaterial.Code()));
            ValidateGroutedSpleetBreedte(validationResult);

            // The experience check depends on the analysis type from the parent area, or on the
            // safety-assessment fallback for a detached segment, not on the analysisType argument.
            if (GetAnalysisType() == AnalysisType.SafetyAssessment)
            {
                validationResult.AddRange(this.experience.Validation(GetTopLayerCode()));   
            }

            ValidatePBAToplayerAndOverlayer(validationResult);

            // Results from Validator.Validate for this segment are appended last.
            validationResult.AddRange(Validator.Validate(this).ToList());
            // Any result without a Tag, for example from the layer, geometry, experience or
            // Validator checks, is tagged with this segment so callers can trace it back. Results
            // that already carry a Tag keep it.
            foreach(var result in validationResult)
            {
                if(result.Tag == null)
                {
                    result.Tag = this;
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Validates each filter layer that exists twice, once as a layer and once through its soil
        /// data, both against the current top-layer code. A missing layer adds nothing here;
        /// SetAndValidateFilterParameters decides when a missing one is an error.
        /// </summary>
        private void ValidateFilterLayers(List<ValidationResult> validationResult)
        {
            var topLayerCode = GetTopLayerCode();

            var upperFilterLayer = GetUpperFilterLayer();
            if (upperFilterLayer != null)
            {
                validationResult.AddRange(upperFilterLayer.Validation(topLayerCode));
                validationResult.AddRange(upperFilterLayer.SoilData.Validation(topLayerCode));
            }
            
            var secondFilterLayer = GetSecondFilterLayer();
            if (secondFilterLayer != null)
            {
                validationResult.AddRange(secondFilterLayer.Validation(topLayerCode));
                validationResult.AddRange(secondFilterLayer.SoilData.Validation(topLayerCode));
            }
        }

        /// <summary>
        /// A grouted cover layer with a joint width of at most 1e-10 counts as unspecified. That is
        /// only an error when CoverLayerFeatures cannot supply a default joint width for this
        /// segment; if a default exists, the missing width is accepted.
        /// </summary>
        private void ValidateGroutedSpleetBreedte(List<ValidationResult> validationResult)
        {
            var isGrouted = IsGrouted();
            double spleetbreedte = GetCoverLayer().CoverLayerData.WidthJointsPerpendicularWaterLine;

            if ((isGrouted == true) && (spleetbreedte <= 1.0e-10))
            {
                // spleetbreedte is not specified
                var defaultJointGrouted = CoverLayerFeatures.GetDefaultJointGrouted(new RevetmentSegmentResult(this), this);
                if (false == defaultJointGrouted.HasValue)
                {
                    var errorMsgInvalidSpleetBreedte = new ValidationResult
                    {
                        MessageType = ValidationResultType.Error,
                        Subject = this,
                        Tag = this,
                        Text = ResourceManager.GetResourceString(LanguageConstants.ErrorSpleetbreedteInvullenOfGeenBerekeningID)
                    };
                    validationResult.Add(errorMsgInvalidSpleetBreedte);
                }
            }
        }

        /// <summary>
        /// Applies only when BlockRevetmentType is not Unknown. For top-layer code 35, or a
        /// material that CoverLayerTypeExtensions reports as a PBA overlay, both DPBA and D15PBA
        /// must be non-zero. Each value that is zero within 1e-10 adds its own error formatted with
        /// the code. Reading DPBA and D15PBA throws InvalidOperationException if the cover layer or
        /// its data is missing.
        /// </summary>
        private void ValidatePBAToplayerAndOverlayer(List<ValidationResult> validationResult)
        {
            var topLayerCode = GetTopLayerCode();
            if (BlockRevetmentType != BlockRevetmentType.Unknown)
            {
                // Codes are doubles, so equality is tested with a 1e-10 tolerance rather than with
                // ==.
                if (Math.Abs(topLayerCode - 35.0) < 1e-10
                    || CoverLayerTypeExtensions.IsPBAOverlaging(GetTopLayerMaterial()))
                {
                    if (Math.Abs(DPBA) < 1e-10)
                    {
                        var errorMsgDpbaMissing = new ValidationResult()
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = this,
                            Tag = this,
                            Text = string.Format(ResourceManager.GetResourceString(LanguageConstants.LayerTicknessPBAMissingId), topLayerCode),
                        };

                        validationResult.Add(errorMsgDpbaMissing);
                    }

                    if (Math.Abs(D15PBA) < 1e-10)
                    {
                        var errorMsgD15PbaMissing = new ValidationResult()
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = this,
                            Tag = this,
                            Text = string.Format(ResourceManager.GetResourceString(LanguageConstants.D15PBAMissingId), topLayerCode),
                        };

                        validationResult.Add(errorMsgD15PbaMissing);
                    }
                }
            }
        }

        /// <summary>
        /// This method, GetTotalNumberHoles and IsGrouted read through the profile's cover layer
        /// and its data without checks, so they require both to exist.
        /// </summary>
        public double GetHolesArea()
        {
            return RevetmentProfile.GetCoverLayer().CoverLayerData.HolesArea();
        }

        public int GetTotalNumberHoles()
        {
            return RevetmentProfile.GetCoverLayer().CoverLayerData.TotalNumberHoles();
        }

        public bool IsGrouted()
        {
            return RevetmentProfile.GetCoverLayer().CoverLayerData.IsGrouted();
        }

        /// <summary>
        /// Falls back to "standard" when there is no cover layer or the layer has no data;
        /// otherwise it returns the data's own scenario name. Beta, Hs, Tp and GetWaveAngle pass
        /// this name to the parent.
        /// </summary>
        public string GetHydraulicScenarioType()
        {
            if (RevetmentProfile.GetCoverLayer() == null)
            {
                return "standard";
            }
            
            if (RevetmentProfile.GetCoverLayer().CoverLayerData == null)
            {
                return "standard";
            }

            return RevetmentProfile.GetCoverLayer().CoverLayerData.HydraulicScenarioType;
        }

        public string GetSubSoilNames()
        {
            return revetmentProfile.GetSubSoilTypeNames();
        }

        /// <summary>
        /// Without a parent it returns InvalidValues.CInvalid instead of delegating, so callers
        /// must check for that marker before using the result.
        /// </summary>
        public double DetermineZoVoorSegmentType(AnyOfSegmentType types, double hMWS_i, double tana_fict_i, double x_fiwmax)
        {
            if (ParentCrossSectionInfo == null)
            {
                return InvalidValues.CInvalid;
            }
            return ParentCrossSectionInfo.DetermineZoVoorSegmentType(types, this, hMWS_i, tana_fict_i, x_fiwmax);
        }

        /// <summary>
        /// Reads from the parent area's AreaInfo, as do the settings accessors below. The segment
        /// must therefore be attached to a cross section that has a ParentArea.
        /// </summary>
        public SafetyFactors GetSafetyFactors()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.SafetyFactors;
        }

        /// <summary>
        /// Passes this segment to the parent along with the given values, so the parent can use the
        /// segment's own data in the result.
        /// </summary>
        public double GetTanaOploop(double htoets, double hstoets, double bberm, double db)
        {
            return parentCrossSectionInfo.GetTanaOploop(this, htoets, hstoets, bberm, db);
        }

        /// <summary>
        /// Asks the parent about the segment passed in, which need not be this one.
        /// </summary>
        public bool IsFirstSegment(RevetmentSegment segment)
        {
            return parentCrossSectionInfo.IsFirstSegment(segment);
        }

        /// <summary>
        /// Vertical bounds and width come from the geometry; with the empty default geometry they
        /// have no meaningful values.
        /// </summary>
        public double ZTop
        {
            get { return geometry.UpperBoundary; }
        }

        public double ZOnder
        {
            get { return Geometry.LowerBoundary; }
        }

        public double Width
        {
            get { return geometry.WidthRelevantBlock; }
        }

        /// <summary>
        /// Stored only; GetBBerm takes its own indBerm argument and does not read this property.
        /// </summary>
        public double indBerm { get; set; }

        /// <summary>
        /// Crest data is taken from the parent cross section; the segment stores none of its own.
        /// </summary>
        public double CrestHeight
        {
            get { return parentCrossSectionInfo.CrestHeight; }
        }

        public double CrestWidth
        {
            get { return parentCrossSectionInfo.CrestWidth; }
        }

        public double GetFormulationVersion()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.FormulationVersion;
        }

        public bool UseWaveConditions()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.UseWaveConditions;
        }

        public bool UseExtraReserve()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.UseExtraReserve;
        }        

        public MeasuringMethodBreuksteenType MeasuringMethodBreuksteen()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.MeasuringMethodBreuksteen;
        }

        /// <summary>
        /// The PBA constants are area-wide, so every segment under the same area returns the same
        /// values.
        /// </summary>
        public double DeltaPBA()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.DeltaPBA;
        }

        public double EPBA()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.EPBA;
        }

        public double CPBASand()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.CPBASand;
        }

        public double CPBAClay()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.CPBAClay;
        }

        public double CPBAFilter()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.CPBAFilter;
        }

        public double QPBA()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.QPBA;
        }

        public double NuPoissonPBA()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.NuPoissonPBA;
        }

        public double FactorGradingPBA()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.FactorGradingPBA;
        }

        /// <summary>
        /// Falls back to SafetyAssessment when detached. This is why SafetyFactorResidualStrength
        /// and Validation treat a detached segment as a safety assessment.
        /// </summary>
        public AnalysisType GetAnalysisType()
        {
            if (parentCrossSectionInfo == null)
            {
                return AnalysisType.SafetyAssessment;    
            }

            return parentCrossSectionInfo.ParentArea.AreaInfo.AnalysisType;
        }

        /// <summary>
        /// Virtual, so a derived class can return a different density; the base version needs the
        /// parent area.
        /// </summary>
        public virtual double DensityWater()
        {
            return parentCrossSectionInfo.ParentArea.AreaInfo.DensityWater;
        }

        /// <summary>
        /// Passes this segment's SegmentType, so the answer depends on the parent's rules for that
        /// type.
        /// </summary>
        public bool IsElementBinnenZijde()
        {
            return parentCrossSectionInfo.IsElementBinnenZijde(SegmentType);
        }

        public bool IsElementTrueBinnenZijde()
        {
            return parentCrossSectionInfo.IsElementTrueBinnenZijde(SegmentType);
        }

        public long Location()
        {
            return parentCrossSectionInfo.Location(this);
        }

        public bool IsAreaLake()
        {
            return parentCrossSectionInfo.IsAreaLake();
        }
        
        public bool IsBovenRivierenOrBenedenRivierenDg35()
        {
            return parentCrossSectionInfo.IsBovenRivierenOrBenedenRivierenDg35();
        }        

        public bool IsAreaRiver()
        {
            return parentCrossSectionInfo.IsAreaRiver();
        }

        /// <summary>
        /// For a BuitenBerm segment the berm width is computed from the top of this segment's
        /// geometry instead of the htoets argument. An info message is logged when that width
        /// exceeds the segment's own relevant width. Other segment types use htoets. The segment
        /// argument is passed through unchanged in both cases.
        /// </summary>
        public double GetBBerm(double htoets, double indBerm, double Zb, double Zo, RevetmentSegment segment)
        {
            if (SegmentType == SegmentTypes.BuitenBerm)
            {
                var result = parentCrossSectionInfo.CalculateBBerm(geometry.UpperBoundary, indBerm, Zb, Zo, segment);
                if (result > geometry.WidthRelevantBlock)
                {
                    LogAppender.LogInfo(this, ResourceManager.GetResourceString(LanguageConstants.InfoNaastElkaarGelegenBermenSamenGesteldTotEenID));
                }
                return result;
            }
            return parentCrossSectionInfo.CalculateBBerm(htoets, indBerm, Zb, Zo, segment);
        }

        /// <summary>
        /// This method and GetFirstSegmentAboveNotEqualType start the parent's search from this
        /// segment and go through the ParentCrossSectionInfo property.
        /// </summary>
        public RevetmentSegment GetFirstSegmentBelowNotEqualType(SegmentTypes segmentType)
        {
            return ParentCrossSectionInfo.GetFirstSegmentBelowNotEqualType(this, segmentType);
        }

        public RevetmentSegment GetFirstSegmentAboveNotEqualType(SegmentTypes segmentType)
        {
            return ParentCrossSectionInfo.GetFirstSegmentAboveNotEqualType(this, segmentType);
        }

        /// <summary>
        /// The scenario type comes from this segment's cover layer, so segments in one cross
        /// section can use different hydraulic scenarios.
        /// </summary>
        public double Beta(double hMWS)
        {
            return parentCrossSectionInfo.Beta(GetHydraulicScenarioType(), hMWS);
        }

        /// <summary>
        /// Unlike Hs and Tp, the iterate methods pass no scenario type to the parent.
        /// </summary>
        public double GetHsIterate(double hs)
        {            
            return parentCrossSectionInfo.GetHsIterate(hs);            
        }

        public double Hs(double hMWS)
        {
            return parentCrossSectionInfo.Hs(GetHydraulicScenarioType(), hMWS);
        }

        public double Tp(double hMWS)
        {
            return parentCrossSectionInfo.Tp(GetHydraulicScenarioType(), hMWS);
        }

        public double GetWaveAngle(double betaDikeNormal, double hMWS)
        {
            return parentCrossSectionInfo.WaveAngle(GetHydraulicScenarioType(), betaDikeNormal, hMWS);
        }

        public double GetTpIterate(double hMws, double hs, double sopIterate)
        {            
            return parentCrossSectionInfo.GetTpIterate(hMws, hs, sopIterate);            
        }

        /// <summary>
        /// Reaches the area through ParentSubArea rather than ParentArea, so the parent's sub-area
        /// must be set.
        /// </summary>
        public double Tide()
        {
            return parentCrossSectionInfo.Tide(parentCrossSectionInfo.ParentSubArea.ParentArea.AreaInfo.AreaNameType);
        }

        /// <summary>
        /// Order is the position in the parent's RevetmentSegments sequence. IndexOf gives -1 for a
        /// segment that is not in the list. For example, with this segment at index 2 and an absent
        /// argument, 2 &lt; -1 is false, while IsAfterSegment returns true. Passing this segment
        /// itself gives false for both methods.
        /// </summary>
        public bool IsBeforeSegment(RevetmentSegment segment)
        {
            var orderedSegments = this.parentCrossSectionInfo.RevetmentSegments.ToList();

            int indexOfThis = orderedSegments.IndexOf(this);
            int indexOfOtherSegment = orderedSegments.IndexOf(segment);

            return indexOfThis < indexOfOtherSegment;
        }

        public bool IsAfterSegment(RevetmentSegment segment)
        {
            var orderedSegments = this.parentCrossSectionInfo.RevetmentSegments.ToList();

            int indexOfThis = orderedSegments.IndexOf(this);
            int indexOfOtherSegment = orderedSegments.IndexOf(segment);

            return indexOfThis > indexOfOtherSegment;
        }

        /// <summary>
        /// Strictly between: with firstSegment at index 1 and secondSegment at index 4, only
        /// indexes 2 and 3 return true. If firstSegment comes after secondSegment the range is
        /// empty and the result is false.
        /// </summary>
        public bool IsBetweenSegments(RevetmentSegment firstSegment, RevetmentSegment secondSegment)
        {
            var orderedSegments = this.parentCrossSectionInfo.RevetmentSegments.ToList();

            int indexOfThis = orderedSegments.IndexOf(this);
            int indexOfFirstSegment = orderedSegments.IndexOf(firstSegment);
            int indexOfSecondSegment = orderedSegments.IndexOf(secondSegment);

            return indexOfThis > indexOfFirstSegment && indexOfThis < indexOfSecondSegment;
        }

        /// <summary>
        /// True when either the first or the second geotextile layer exists in the profile.
        /// </summary>
        public bool IsGeoTextilePresent
        {
            get { return IsFirstGeoTextilePresent || IsSecondGeoTextilePresent; }
        }

        public bool IsFirstGeoTextilePresent
        {
            get { return GetFirstGeoTextileLayer() != null; }
        }

        public bool IsSecondGeoTextilePresent
        {
            get { return GetSecondGeoTextileLayer() != null; }
        }

        /// <summary>
        /// Returns whatever the profile returns, possibly null. Callers that read CoverLayerData
        /// directly require a non-null result.
        /// </summary>
        public RevetmentCoverLayer GetCoverLayer()
        {
            return RevetmentProfile.GetCoverLayer();
        }

        public T GetLayer<T>(LayerTypes layertype) where T : AbstractRevetmentLayer
        {
            return RevetmentProfile.GetLayer<T>(layertype);
        }

        public RevetmentGeoTextileLayer GetFirstGeoTextileLayer()
        {
            return RevetmentProfile.GetLayer<RevetmentGeoTextileLayer>(LayerTypes.FirstGeotextielLayer);
        }

        public RevetmentGeoTextileLayer GetSecondGeoTextileLayer()
        {
            return RevetmentProfile.GetLayer<RevetmentGeoTextileLayer>(LayerTypes.SecondGeotextielLayer);
        }

        public RevetmentGeoTextileLayer GetVlijGeoTextileLayer()
        {
            return RevetmentProfile.GetLayer<RevetmentGeoTextileLayer>(LayerTypes.BrickLayer);
        }

        public RevetmentAsphaltLayer GetAsphaltLayer()
        {
            return RevetmentProfile.GetLayer<RevetmentAsphaltLayer>(LayerTypes.SandAsphaltLayer);
        }

        public RevetmentSoilLayer GetUpperFilterLayer()
        {
            return RevetmentProfile.GetLayer<RevetmentSoilLayer>(LayerTypes.UpperFilterLayer);
        }

        public RevetmentSoilLayer GetSecondFilterLayer()
        {
            return RevetmentProfile.GetLayer<RevetmentSoilLayer>(LayerTypes.SecondFilterLayer);
        }

        public RevetmentSoilLayer GetClayLayer()
        {
            return RevetmentProfile.GetLayer<RevetmentSoilLayer>(LayerTypes.ClayLayer);
        }

        public RevetmentAsphaltLayer GetSandAsphaltLayer()
        {
            return RevetmentProfile.GetLayer<RevetmentAsphaltLayer>(LayerTypes.SandAsphaltLayer);
        }

        public RevetmentSoilLayer GetSandLayer()
        {
            return RevetmentProfile.GetLayer<RevetmentSoilLayer>(LayerTypes.SandLayer);
        }

        /// <summary>
        /// This property and the cover-data properties below share one pattern. GetCoverLayerData
        /// throws InvalidOperationException when there is no cover layer, and
        /// ThrowIfTopLayerHasNoData throws when the layer has no data, so a value is returned only
        /// when both exist. This property is virtual, so a derived class may supply the thickness
        /// another way.
        /// </summary>
        public virtual double ThicknessCoverLayer
        {
            get
            {
                RevetmentCoverLayerData data = GetCoverLayerData();
                ThrowIfTopLayerHasNoData(data);
                return data.ThicknessCoverLayer;
            }
        }

        public double LBlok
        {
            get
            {
                RevetmentCoverLayerData data = GetCoverLayerData();
                ThrowIfTopLayerHasNoData(data);
                return data.BlockLength;
            }
        }

        public double BBlok
        {
            get
            {
                RevetmentCoverLayerData data = GetCoverLayerData();
                ThrowIfTopLayerHasNoData(data);
                return data.BlockWidth;
            }
        }

        public double DepthGrouting
        {
            get
            {
                RevetmentCoverLayerData data = GetCoverLayerData();
                ThrowIfTopLayerHasNoData(data);
                return data.DepthGrouting;
            }
        }

        public double ThicknessBreuksteenLayer
        {
            get
            {
                RevetmentCoverLayerData data = GetCoverLayerData();
                ThrowIfTopLayerHasNoData(data);
                return data.ThicknessBreuksteenLayer;
            }
        }

        public double DPBA
        {
            get
            {
                RevetmentCoverLayerData data = GetCoverLayerData();
                ThrowIfTopLayerHasNoData(data);
                return data.DPBA;
            }
        }

        public double D15PBA
        {
            get
            {
                RevetmentCoverLayerData data = GetCoverLayerData();
                ThrowIfTopLayerHasNoData(data);
                return data.D15PBA;
            }
        }

        public bool WithJointFilling
        {
            get
            {
                var data = GetCoverLayerData();
                ThrowIfTopLayerHasNoData(data);
                return data.WithJointFilling;
            }
        }

        /// <summary>
        /// Its message differs from the one in ThrowIfSegmentHasNoCoverLayer, so the two failure
        /// cases can be told apart.
        /// </summary>
        private static void ThrowIfTopLayerHasNoData(RevetmentCoverLayerData data)
        {
            if (data == null)
            {
                throw new InvalidOperationException("The toplayer of this segment does not contain data");
            }
        }

        public double TangentSlopeAngle
        {
            get { return geometry.TangentSlopeAngle; }
        }

        /// <summary>
        /// Returns 0 when the cover data has no material, and IsTopLayerUnkown treats 0 as unknown.
        /// Needs a cover layer with data, which it reads without a check.
        /// </summary>
        public double GetTopLayerCode()
        {
            if (GetCoverLayer().CoverLayerData.CoverLayerMaterial == null)
            {
                return 0;
            }
            return GetCoverLayer().CoverLayerData.CoverLayerMaterial.Code();
        }

        /// <summary>
        /// Returns null when the cover data has no material; like GetTopLayerCode, it needs a cover
        /// layer with data.
        /// </summary>
        public CoverLayerType GetTopLayerMaterial()
        {
            if (GetCoverLayer().CoverLayerData.CoverLayerMaterial == null)
            {
                return null;
            }
            return GetCoverLayer().CoverLayerData.CoverLayerMaterial;
        }

        /// <summary>
        /// Both checks the dike configuration and changes it, along with the clay layer, when it is
        /// Unknown or pure sand. It reads the clay quality, so it must run after
        /// SetAndValidateClayParameter. Warnings let it continue, while every error it adds ends
        /// the method at once.
        /// </summary>
        internal IEnumerable<ValidationResult> SetAndValidateDijkOpbouw()
        {
            var validationResult = new List<ValidationResult>();

            IEnumerable<SubSoilType> subSoilTypes = RevetmentProfile.GetSubSoilTypes();
            
            RevetmentSoilLayer clayLayer = RevetmentProfile.GetClayLayer();
            RevetmentSoilLayer sandLayer = RevetmentProfile.GetSandLayer();

            // Having neither a clay layer nor a sand layer is only a warning; checking continues.
            if (clayLayer == null && sandLayer == null)
            {
                validationResult.Add(new ValidationResult { MessageType = ValidationResultType.Warning, Subject = this, Tag = this, 
                        Text = string.Format(ResourceManager.GetResourceString(LanguageConstants.WarningNoClayAndSandLayerSelectedID))});
            }

            // An Unknown configuration is derived here. A clay layer with a valid positive
            // thickness and no sand-asphalt subsoil gives CLAY_BETWEEN_SAND_CORE_AND_REVETMENT
            // with a warning. A clay layer that fails that test leaves it Unknown, and no clay
            // layer gives PURE_SAND.
            if (dijkopbouw == ConfigurationStructureType.Unknown)
            {
                if (clayLayer != null)
                {
                    if (!InvalidValues.IsInvalidOrLessEqualZero(clayLayer.ThicknessClay) 
                        && !subSoilTypes.Contains(Steentoets.Data.SubSoilType.SandAsphalt))
                    {
                        validationResult.Add(new ValidationResult { MessageType = ValidationResultType.Warning, Subject = this, Tag = this,
                                                        Text = string.Format(ResourceManager.GetResourceString(LanguageConstants.WarningMetKleilaagID))});

                        dijkopbouw = ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT;
                    }
                }
                else
                {
                    // PURE_SAND is set first and undone when the subsoil list includes Clay. The
                    // configuration then goes back to Unknown with an error, so the next
                    // validation starts from Unknown again.
                    dijkopbouw = ConfigurationStructureType.PURE_SAND;
                    if (subSoilTypes.Contains(Steentoets.Data.SubSoilType.Clay))
                    {
                        validationResult.Add(new ValidationResult { MessageType = ValidationResultType.Error, Subject = this, Tag = this,
                                                                    Text = string.Format(ResourceManager.GetResourceString(LanguageConstants.ErrorDijkopbouwKleilaagdikteOntbreektID))});
                        dijkopbouw = ConfigurationStructureType.Unknown;
                        return validationResult;
                    }
                }
            }

            // PURE_SAND, whether entered or derived above, conflicts with Clay in the subsoil list
            // and ends checking with an error.
            if (dijkopbouw == ConfigurationStructureType.PURE_SAND && subSoilTypes.Contains(Steentoets.Data.SubSoilType.Clay))
            {
                validationResult.Add(new ValidationResult { MessageType = ValidationResultType.Error, Subject = this, Tag = this,
                                               Text = string.Format(ResourceManager.GetResourceString(LanguageConstants.ErrorKleiStrijdigDijkopbouwID))});
                return validationResult;
            }

            // The remaining checks concern the clay layer's values, so without a clay layer there
            // is nothing more to check.
            if (clayLayer == null)
            {
                return validationResult;
            }
            
            // For a configuration that is still Unknown, applies the same thickness and
            // sand-asphalt test as above.
            if (dijkopbouw == ConfigurationStructureType.Unknown)
            {
                if (!InvalidValues.IsInvalidOrLessEqualZero(clayLayer.ThicknessClay) 
                    && !subSoilTypes.Contains(Steentoets.Data.SubSoilType.SandAsphalt))
                {
                    dijkopbouw = ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT;
                    validationResult.Add(new ValidationResult { MessageType = ValidationResultType.Warning, Subject = this, Tag = this,
                                              Text = string.Format(ResourceManager.GetResourceString(LanguageConstants.WarningMetKleilaagID))});
                }
            }
            else if (dijkopbouw == ConfigurationStructureType.PURE_SAND)
            {
                // For pure sand the clay layer must look empty: a positive D50 or D90, or a clay
                // quality other than S, is an error. A quality of None has already become S in
                // SetAndValidateClayParameter when there is no sand asphalt, so only entered
                // values trigger this.
                if (!InvalidValues.IsInvalidOrLessEqualZero(clayLayer.D50) 
                    || !InvalidValues.IsInvalidOrLessEqualZero(clayLayer.D90) 
                    || clayLayer.ClayQuality != ClayQualityType.S)
                {
                    validationResult.Add(new ValidationResult { MessageType = ValidationResultType.Error, Subject = this, Tag = this,
                                          Text = string.Format(ResourceManager.GetResourceString(LanguageConstants.ErrorStrijdigInvoerKleiID))});
                    return validationResult;
                }
            }

            // A clay-between configuration needs a positive clay thickness unless sand asphalt is
            // in the subsoil. The property reads the same field, so this also covers a
            // configuration derived above.
            if (ConfigurationStructure == ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT 
                 && InvalidValues.IsInvalidOrLessEqualZero(clayLayer.ThicknessClay) 
                 && !subSoilTypes.Contains(Steentoets.Data.SubSoilType.SandAsphalt))
            {
                validationResult.Add(new ValidationResult { MessageType = ValidationResultType.Error, Subject = this, Tag = this,
                                                        Text = string.Format(ResourceManager.GetResourceString(LanguageConstants.ErrorClayThicknessCheckID))});
                return validationResult;
            }
            // Only reached for pure sand after the check above passed. The clay layer is then
            // cleared to zero sizes and quality S, so the stored layer matches a configuration
            // without clay.
            if (dijkopbouw == ConfigurationStructureType.PURE_SAND)
            {
                clayLayer.D50 = 0;
                clayLayer.ThicknessClay = 0;
                clayLayer.D90 = 0;
                clayLayer.ClayQuality = ClayQualityType.S;
            }

            return validationResult;
        }

        /// <summary>
        /// Order matters: the clay quality must be settled before SetAndValidateDijkOpbouw reads
        /// it, and import messages are appended last. SetAndValidateHydraulicParameters needs the
        /// parent cross section.
        /// </summary>
        private IEnumerable<ValidationResult> SetAndValidateParameters()
        {
            var validationResult = new List<ValidationResult>();
            validationResult.AddRange(SetAndValidateFilterParameters());

            validationResult.AddRange(SetAndValidateClayParameter());

            validationResult.AddRange(SetAndValidateHydraulicParameters());

            validationResult.AddRange(SetAndValidateDijkOpbouw());

            validationResult.AddRange(LogImportedMessages());

            return validationResult;
        }

        /// <summary>
        /// Settles the clay layer's quality and reports each change; without a clay layer it
        /// returns no results.
        /// </summary>
        private IEnumerable<ValidationResult> SetAndValidateClayParameter()
        {
            var validationResult = new List<ValidationResult>();

            RevetmentSoilLayer clayLayer = GetClayLayer();
            if (clayLayer == null)
            {
                return validationResult;
            }
            IEnumerable<SubSoilType> subSoils = GetSubSoilType();
            // With sand asphalt but no clay subsoil, an unset (None) quality becomes GOOD and an
            // info result is added.
            if (subSoils.Contains(Steentoets.Data.SubSoilType.SandAsphalt) 
                && false == subSoils.Contains(Steentoets.Data.SubSoilType.Clay))
            {
                if (clayLayer.ClayQuality.Equals(ClayQualityType.None))
                {
                    clayLayer.ClayQuality = ClayQualityType.GOOD;
                    validationResult.Add(new ValidationResult { MessageType = ValidationResultType.Info, Subject = this, Tag = this,
                        Text = ResourceManager.GetResourceString(LanguageConstants.InfoClayQualitySetToGoodId) });
                }
            }

            // With both sand asphalt and clay subsoil, a quality of C3, S, UnKnown, None or
            // LITTLE_EROSION_RESISTANT gives a warning; the step below then overrides that
            // quality.
            if (subSoils.Contains(Steentoets.Data.SubSoilType.SandAsphalt) 
                && subSoils.Contains(Steentoets.Data.SubSoilType.Clay))
            {
                if(clayLayer.ClayQuality.Equals(ClayQualityType.C3) || clayLayer.ClayQuality.Equals(ClayQualityType.S)
                    || clayLayer.ClayQuality.Equals(ClayQualityType.UnKnown) || clayLayer.ClayQuality.Equals(ClayQualityType.None) || clayLayer.ClayQuality.Equals(ClayQualityType.LITTLE_EROSION_RESISTANT))
                {
                    validationResult.Add(new ValidationResult { MessageType = ValidationResultType.Warning, Subject = this, Tag = this,
                        Text = ResourceManager.GetResourceString(LanguageConstants.WarningBadClayDoesNotCountIfSandAsphaltPresentId) });
                }
            }

            // Any sand asphalt forces GOOD whatever quality was entered, so the None-to-S step
            // below is reached only without sand asphalt.
            if (subSoils.Contains(Steentoets.Data.SubSoilType.SandAsphalt))
            {
                clayLayer.ClayQuality = ClayQualityType.GOOD;
            }

            // Example: with no sand asphalt and quality None, the quality becomes S and an info
            // result is added; any other quality is kept as entered.
            if (false == clayLayer.ClayQuality.Equals(ClayQualityType.None))
            {
                return validationResult;
            }
            clayLayer.ClayQuality = ClayQualityType.S;

            validationResult.Add(new ValidationResult { MessageType = ValidationResultType.Info, Subject = this, Tag = this,
                Text = ResourceManager.GetResourceString(LanguageConstants.InfoClayQualitySetToSId) });
            
            return validationResult;
        }

        /// <summary>
        /// Turns each stored import message into a validation result whose text is looked up by the
        /// message ID, with Error and Warning messages mapped to the matching result types. Nothing
        /// is added when there are no messages.
        /// </summary>
        private IEnumerable<ValidationResult> LogImportedMessages()
        {            
            var validationResult = new List<ValidationResult>();
            if (false == AreImportMessages())
            {
                return validationResult;
            }

            var validationResultType = ValidationResultType.Success;
            foreach (var msg in dataimportmessages)
            {
                switch (msg.Type)
                {
                    case MessageTypes.Error:
                        validationResultType = ValidationResultType.Error;
                        break;
                    case MessageTypes.Warning:
                        validationResultType = ValidationResultType.Warning;
                        break;
                }

                validationResult.Add(new ValidationResult { MessageType = validationResultType, Subject = this, Tag = this,
                                                        Text = ResourceManager.GetResourceString(msg.MessageID) });
            }
            return validationResult;
        }

        /// <summary>
        /// Evaluates the parent's Beta for this segment's hydraulic scenario with hMWS 0.0 and adds
        /// a warning when it exceeds 89. It reads parentCrossSectionInfo directly, so it needs the
        /// parent cross section.
        /// </summary>
        private IEnumerable<ValidationResult> SetAndValidateHydraulicParameters()
        {
            var validationResult = new List<ValidationResult>();

            if (parentCrossSectionInfo.Beta(GetHydraulicScenarioType(), 0.0) > 89.0)
            {
                validationResult.Add(new ValidationResult()
                { MessageType = ValidationResultType.Warning, Subject = this, Tag = this, Text = ResourceManager.GetResourceString(LanguageConstants.WarningWaveAngleLargerThan89Id) });
            }

            return validationResult;
        }

        /// <summary>
        /// An unknown top layer for the given analysis type gives one warning and ends the method.
        /// Otherwise a material unsuitable for a safety assessment gives a warning: code 25 has its
        /// own message, and other codes get the general unknown-type message formatted with the
        /// code. Suitable materials add nothing.
        /// </summary>
        private IEnumerable<ValidationResult> SetAndValidateTopLayerType(AnalysisType analysisType)
        {
            var validationResult = new List<ValidationResult>();
            
            if (IsTopLayerUnkown(analysisType))
            {
                validationResult.Add(new ValidationResult()
                {
                    MessageType = ValidationResultType.Warning,
                    Subject = this,
                    Tag = this,
                    Text = ResourceManager.GetResourceString(LanguageConstants.WarningTopLayerTypeNotKnownID)
                });
                return validationResult;
            }

            var topLayerCode = GetTopLayerCode();
            // The material is not null here: a missing material yields code 0, which
            // IsTopLayerUnkown has already reported.
            if (false == GetTopLayerMaterial().IsCoverLayerSuitableForSafetyAssessment())
            {
                if (System.Math.Abs(topLayerCode - 25) < 1e-10)
                {
                    validationResult.Add(new ValidationResult()
                    {
                        MessageType = ValidationResultType.Warning,
                        Subject = this,
                        Tag = this,
                        Text = string.Format(ResourceManager.GetResourceString(LanguageConstants.WarningBreuksteenAlleenOverlagingOfTeenbestortingID),
                                             GetTopLayerCode())
                    });
                }
                else
                {
                    validationResult.Add(new ValidationResult()
                    {
                        MessageType = ValidationResultType.Warning,
                        Subject = this,
                        Tag = this,
                        Text =  string.Format(ResourceManager.GetResourceString(LanguageConstants.WarningTopLayerTypeNotKnownID),
                                             GetTopLayerCode())
                    });
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Codes 0 and 1 count as unknown for every analysis type, while 27.13, 27.73 and 35 count
        /// as unknown only for Design. The comparisons use a 1e-10 tolerance because the codes are
        /// doubles with decimal parts. Example: code 35 returns false in a safety assessment and
        /// true in a design.
        /// </summary>
        public bool IsTopLayerUnkown(AnalysisType analysisType)
        {
            var topLayerCode = GetTopLayerCode();
            if (System.Math.Abs(topLayerCode - 0) < 1e-10)
            {
                return true;
            }
            if (System.Math.Abs(topLayerCode - 1) < 1e-10)
            {
                return true;
            }
            if (analysisType == AnalysisType.Design && System.Math.Abs(topLayerCode - 27.13) < 1e-10)
            {
                return true;
            }
            if (analysisType == AnalysisType.Design && System.Math.Abs(topLayerCode - 27.73) < 1e-10)
            {
                return true;
            }
            if (analysisType == AnalysisType.Design && System.Math.Abs(topLayerCode - 35) < 1e-10)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs only for block revetment types Six and Three. It requires an upper filter layer
        /// whose filter thickness exceeds 1e-10 and, unless the cover layer is grouted, whose D15
        /// also exceeds 1e-10. Each failing rule adds one error, and a missing layer skips the
        /// value checks.
        /// </summary>
        private IEnumerable<ValidationResult> SetAndValidateFilterParameters()
        {
            var validationResult = new List<ValidationResult>();

            if ((BlockRevetmentType != BlockRevetmentType.Six) && (BlockRevetmentType != BlockRevetmentType.Three))
            {
                return validationResult;
            }

            RevetmentSoilLayer upperFilterLayer = GetUpperFilterLayer();
            
            if (upperFilterLayer == null)
            {
                validationResult.Add(new ValidationResult()
                {
                    MessageType = ValidationResultType.Error,
                    Subject = this,
                    Tag = this,
                    Text = ResourceManager.GetResourceString(LanguageConstants.ErrorNoFirstFilterLayerAvailableID)
                });
            }
            else
            {
                if (upperFilterLayer.SoilData.ThicknessFilterLayer < 1e-10)
                {
                    validationResult.Add(new ValidationResult()
                    {
                        MessageType = ValidationResultType.Error,
                        Subject = this,
                        Tag = this,
                        Text = ResourceManager.GetResourceString(LanguageConstants.ErrorNoFilterThicknessDefinedID)
                    });
                }

                // A grouted cover layer needs no D15; IsGrouted reads the cover layer data, so
                // that layer must exist here.
                if (!IsGrouted() && (upperFilterLayer.SoilData.D15 < 1e-10))
                {
                    validationResult.Add(new ValidationResult()
                    {
                        MessageType = ValidationResultType.Error,
                        Subject = this,
                        Tag = this,
                        Text = ResourceManager.GetResourceString(LanguageConstants.ErrorNoD15DefinedID)
                    });
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Stores the delegate and hands the same one to the profile, geometry and experience
        /// present now. It also sets this segment as their LogSubject so their messages point back
        /// here. Objects assigned later are not updated, so set LogAppender again after replacing
        /// them.
        /// </summary>
        private void SetLogAppender(Action<LogMessage> value)
        {
            logAppender = value;
            if (RevetmentProfile != null)
            {
                RevetmentProfile.LogAppender = value;
                RevetmentProfile.LogSubject = this;
            }
            if (Geometry != null)
            {
                Geometry.LogAppender = value;
                Geometry.LogSubject = this;
            }

            if (Experience != null)
            {
                Experience.LogAppender = value;
                Experience.LogSubject = this;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when there is no cover layer; it may still return null
        /// data, which the property getters check next.
        /// </summary>
        private RevetmentCoverLayerData GetCoverLayerData()
        {
            var coverLayer = GetCoverLayer();
            ThrowIfSegmentHasNoCoverLayer(coverLayer);
            return coverLayer.CoverLayerData;
        }

        private static void ThrowIfSegmentHasNoCoverLayer(RevetmentCoverLayer revetmentCoverLayer)
        {
            if (revetmentCoverLayer == null)
            {
                throw new InvalidOperationException("The segment has no top layer");
            }
        }

        /// <summary>
        /// Rejects null so revetmentProfile stays non-null, which the many RevetmentProfile calls
        /// in this class rely on. The new profile is stored as given; its owner and log appender
        /// are not changed here.
        /// </summary>
        private void SetRevetmentProfile(RevetmentProfile profile)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            revetmentProfile = profile;
        }
    }
}
