/*
 * Holds the input parameters of a revetment cover layer and the holes in it. Properties have
 * private setters and are filled through the Set* methods. Each of these methods replaces null, or
 * a value that IsInvalidDoubleValue rejects, with a default, and most of them log an info message
 * through LogAppender and LogSubject. Several defaults are double.MinValue, which marks "not
 * given": the validation part of this class later replaces such values with derived ones or
 * reports them. The hole list is managed here, and its totals feed the omega and block checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Steentoets.Data.Specifications;
using Steentoets.Infrastructure;
using Steentoets.Specification;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
    /// <summary>
    /// Data class for revetment cover layer information
    /// </summary>
    [Serializable]
    [XmlRoot("RevetmentCoverLayerData", Namespace = "", IsNullable = false)]
    public partial class RevetmentCoverLayerData : ILogAppender, ILogSubject
    {
        #region Default parameter values
        /// <summary>
        /// double.MinValue defaults act as a "not given" marker. Validation compares against it
        /// with AlmostEquals and derives a value, or reports an error, when it is found.
        /// </summary>
        private const double DefaultInvalidThicknessCoverLayer = double.MinValue;
        private const double DefaultBlockLength = 0.3;
        private const double DefaultBlockWidth = 0.3;
        private const double DefaultD15JointFilling = .005;
        private const double DefaultPorosityJointFilling = .7;
        private const double DefaultNInstroom = .6;
        private const double DefaultInvalidWidthJointsPerpendicularWaterLine = double.MinValue;
        private const double DefaultInvalidWidthJointsParallelWaterLine = double.MinValue;
        private const double DefaultInvalidRelativeOpenArea = double.MinValue;
        private const double DefaultInvalidDensityBlock = double.MinValue;
        /// <summary>
        /// These zero defaults mean "absent". Validation treats a zero grouting depth or VGD result
        /// as "no grouting".
        /// </summary>
        private const double DefaultInvalidUnevenessSurfaceBreakwater = 0;
        private const double DefaultInvalidDepthGrouting = .0;
        private const double DefaultInvalidThicknessBreuksteenLayer = .0;
        private const double DefaultResultVGDMeasurement = .0;
        private const double DefaultInvalidDPBA = .0;
        private const double DefaultInvalidD15PBA = .0;
        private const CoverLayerType DefaultTopLayerMaterial = null;
        private const bool DefaultWithJointFilling = false;
        private const YesNoQuestionMark DefaultIsBlockInteractionGood = YesNoQuestionMark.No;
        private const CoverLayerType DefaultTopLayerType = null;
        private const double DefaultInvalidOpening = double.MinValue;
        private const string DefaultHydraulicScenarioType = "Standard";
        private const double DefaultSafetyFactorResidualStrength = 1;
        private const double DefaultStabilityFactor = 1;
        #endregion

        #region Attributes
        private List<Hole> holes;
        /// <summary>
        /// Keeps the relative open area exactly as entered. SetAndValidateParameterOmega rebuilds
        /// RelativeOpenArea from this value, so the 0.8 PBA factor is applied once rather than
        /// again on each validation run.
        /// </summary>
        private double relativeOpenAreaInput = DefaultInvalidRelativeOpenArea;
        /// <summary>
        /// These public fields start at the double.MinValue marker and are written directly, not
        /// through a setter method.
        /// </summary>
        public double KTop = double.MinValue;
        public double KTopLangs = double.MinValue;
        public double KTopLangsTo = double.MinValue;
        public double KTopStoot = double.MinValue;
        public double KTopStootTo = double.MinValue;
        public double KTopTo = double.MinValue;
        public double LeakageLength = double.MinValue;
        public double LeakageLengthEnlargedCoverLayerThickness = double.MinValue;
        #endregion

        #region Properties

        public double SafetyFactorResidualStrength { get; private set; } = DefaultSafetyFactorResidualStrength;
        public double StabilityFactor { get; private set; } = DefaultStabilityFactor;

        /// <summary>
        /// The GreaterThanOrEqualTo attributes are read by Validator.IsValid in CalculateS and
        /// CalculateOmega and by Validator.Validate in Validation. A double.MinValue default does
        /// not meet them.
        /// </summary>
        [GreaterThanOrEqualTo(0.0)]
        public double ThicknessCoverLayer { get; private set; } = DefaultInvalidThicknessCoverLayer;

        [GreaterThanOrEqualTo(0.0)]
        public double BlockWidth { get; private set; } = DefaultBlockWidth;

        [GreaterThanOrEqualTo(0.0)]
        public double BlockLength { get; private set; } = DefaultBlockLength;

        [GreaterThanOrEqualTo(0.0)]
        public double D15JointFilling { get; private set; } = DefaultD15JointFilling;

        [GreaterThanOrEqualTo(0.0)]
        public double RelativeOpenArea { get; private set; } = DefaultInvalidRelativeOpenArea;

        /// <summary>
        /// Carries bounds of 1100.0 and 4000.0 through RhoBlockMinMaxSpecifications. When not
        /// given, SetAndValidateParameterRho fills this from the material.
        /// </summary>
        [GreaterThanOrEqualTo(0.0)]
        [Specification(typeof(RhoBlockMinMaxSpecifications), 1100.0, 4000.0)]
        public double DensityBlock { get; private set; } = DefaultInvalidDensityBlock;

        /// <summary>
        /// True only when the last SetD15JointFilling call fell back to the default value.
        /// </summary>
        public bool DefaultD15JointFillingSet { get; private set; }

        [GreaterThanOrEqualTo(0.0)]
        public double Opening { get; private set; } = DefaultInvalidOpening;

        [GreaterThanOrEqualTo(0.0)]
        public double WidthJointsPerpendicularWaterLine { get; private set; } = DefaultInvalidWidthJointsPerpendicularWaterLine;

        [GreaterThanOrEqualTo(0.0)]
        public double WidthJointsParallelWaterLine { get; private set; } = DefaultInvalidWidthJointsParallelWaterLine;

        public double DPBA { get; private set; }

        public double D15PBA { get; private set; }

        /// <summary>
        /// Fixed at 0.7, whatever input was given.
        /// </summary>
        public double PorosityJointFilling
        {
            get
            {
                return DefaultPorosityJointFilling;
            }
        }

        /// <summary>
        /// Fixed at 0.6, whatever input was given.
        /// </summary>
        public double NInstroom
        {
            get
            {
                return DefaultNInstroom;
            }
        }

        public bool WithJointFilling { get; private set; }

        public YesNoQuestionMark IsBlockInteractionGood { get; private set; } = DefaultIsBlockInteractionGood;

        public double UnevenessSurfaceBreakwater { get; private set; }

        public double DepthGrouting { get; private set; }

        public double ThicknessBreuksteenLayer { get; private set; }

        public double ResultVGDMeasurement { get; private set; }

        /// <summary>
        /// Publicly settable, but SetAndValidateIngegotenParameters overwrites it on each
        /// validation run using the material and the grouting inputs.
        /// </summary>
        public GroutedType GroutedType { get; set; }

        public LayerTypes LayerTypes { get; set; }

        public SubSoilType SubSoilType { get; set; }

        public CoverLayerType CoverLayerMaterial { get; set; }

        public string HydraulicScenarioType { get; private set; } = DefaultHydraulicScenarioType;

        #endregion

        /// <summary>
        /// Creates the hole list so that Holes, HolesPresent and the hole totals work on a new
        /// instance.
        /// </summary>
        public RevetmentCoverLayerData()
        {
            Initialisation();
        }

        /// <summary>
        /// Initialisation of Attributes
        /// </summary>
        private void Initialisation()
        {
            holes = new List<Hole>();
        }

        public void SetSafetyFactorResidualStrength(double? value)
        {
            // A null or invalid value gives 1 and logs an info message. Any other value is stored
            // without a range check.
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                SafetyFactorResidualStrength = DefaultSafetyFactorResidualStrength;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultSafetyFactorResidualStrengthValueIsSetID"), SafetyFactorResidualStrength));
                return;
            }

            SafetyFactorResidualStrength = value.Value;
        }

        public void SetStabilityFactor(double? value)
        {
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                StabilityFactor = DefaultStabilityFactor;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultStabilityFactorValueIsSetID"), StabilityFactor));
                return;
            }

            StabilityFactor = value.Value;
        }

        /// <summary>
        /// Sets the cover layer thickness, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetThicknessCoverLayer(double? value)
        {
            // The fallback here is the double.MinValue marker, not a usable thickness. The logged
            // message shows that number, and SetAndValidateParameterD later reports the missing
            // thickness.
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                ThicknessCoverLayer = DefaultInvalidThicknessCoverLayer;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultDValueIsSetID"), ThicknessCoverLayer));
                return;
            }
            ThicknessCoverLayer = value.Value;
        }

        /// <summary>
        /// Sets the block width, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetBlockWidth(double? value)
        {
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                BlockWidth = DefaultBlockWidth;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultBBlokValueIsSetID"), BlockWidth));
                return;
            }
            // HasValue was checked above, so this always stores the given value.
            BlockWidth = value.GetValueOrDefault(DefaultBlockWidth);
        }

        /// <summary>
        /// Sets the block length, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetBlockLength(double? value)
        {
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                BlockLength = DefaultBlockLength;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultLBlokValueIsSetID"), BlockLength));
                return;
            }
            BlockLength = value.GetValueOrDefault(DefaultBlockLength);
        }

        /// <summary>
        /// Sets the D15 of the joint filling, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetD15JointFilling(double? value)
        {
            // Cleared first so that the flag does not keep a true value from an earlier call.
            DefaultD15JointFillingSet = false;
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                D15JointFilling = DefaultD15JointFilling;
                DefaultD15JointFillingSet = true;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultD15InwasValueIsSetID"), D15JointFilling));
                return;
            }
            D15JointFilling = value.GetValueOrDefault(DefaultD15JointFilling);
            // Values from 0 up to, but not including, 0.002 are raised to 0.002 and logged (for
            // example 0.001 becomes 0.002). Negative values are left as they are;
            // SetAndValidateInwasParameters replaces them later.
            if (D15JointFilling < 0.002 && D15JointFilling >= 0.0)
            {
                D15JointFilling = 0.002;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultD15InwasCutOffValueIsSetID"), D15JointFilling));
            }
        }

        /// <summary>
        /// Returns the inflow porosity from the joint filling
        /// </summary>
        public double GetInwasInstroomPorosity()
        {
            // Returns 0.7 when joint filling is present and 0.6 otherwise.
            return WithJointFilling ? PorosityJointFilling : NInstroom;
        }

        /// <summary>
        /// Sets the relative open area, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="conversionFactor"></param>
        public void SetRelativeOpenArea(double? value, double conversionFactor = 1.0)
        {
            // No message is logged here. The marker is also copied to relativeOpenAreaInput, so
            // the omega step sees that no input was given.
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                RelativeOpenArea = DefaultInvalidRelativeOpenArea;
                relativeOpenAreaInput = RelativeOpenArea;
                return;
            }
            // The factor rescales the input, for example 5 with a factor of 0.01 gives 0.05. The
            // scaled value is also kept as the raw input used by the PBA scaling.
            RelativeOpenArea = value.GetValueOrDefault() * conversionFactor;
            relativeOpenAreaInput = RelativeOpenArea;
        }

        /// <summary>
        /// Sets the cover layer density, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetDensityBlock(double? value)
        {
            // Falls back to the marker without logging, because SetAndValidateParameterRho fills
            // it from the material and reports that.
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                DensityBlock = DefaultInvalidDensityBlock;
                return;
            }
            DensityBlock = value.GetValueOrDefault();
        }

        /// <summary>
        /// Sets the cover layer opening, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetOpening(double? value)
        {
            // Falls back to the marker without logging. SetAndValidateParameterOpening derives
            // Opening when it finds the marker.
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                Opening = DefaultInvalidOpening;
                return;
            }
            Opening = value.GetValueOrDefault();
        }

        /// <summary>
        /// Sets the perpendicular width joints, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetWidthJointsPerpendicularWaterLine(double? value)
        {
            // Falls back to the marker without logging. SetAndValidateJointParameters and
            // SetAndValidateParameterOmega decide how a missing width is filled.
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                WidthJointsPerpendicularWaterLine = DefaultInvalidWidthJointsPerpendicularWaterLine;
                return;
            }
            WidthJointsPerpendicularWaterLine = value.GetValueOrDefault();
        }

        /// <summary>
        /// Sets the parallel width joints, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetWidthJointsParallelWaterLine(double? value)
        {
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                WidthJointsParallelWaterLine = DefaultInvalidWidthJointsParallelWaterLine;
                return;
            }
            WidthJointsParallelWaterLine = value.GetValueOrDefault();
        }

        /// <summary>
        /// Set if the cover layer has joint filling, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetWithJointFilling(bool? value)
        {
            // Only null falls back, to false, and is logged.
            if (value == null)
            {
                WithJointFilling = DefaultWithJointFilling;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultIngeWassenValueSetID"), WithJointFilling.ToString()));
                return;
            }
            WithJointFilling = value.GetValueOrDefault();
        }

        /// <summary>
        /// Sets the blockage of the cover layer type, default if value not filled in
        /// </summary>
        /// <param name="value"></param>
        public void SetIsBlockInteractionGood(YesNoQuestionMark? value)
        {
            // Only a missing value falls back, to No, and is logged.
            if (!value.HasValue)
            {
                IsBlockInteractionGood = DefaultIsBlockInteractionGood;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultGoedGeklemdValueSetID"), IsBlockInteractionGood.ToString()));
                return;
            }
            IsBlockInteractionGood = value.GetValueOrDefault();
        }

        /// <summary>
        /// conversie functie van string in data.ja_nee_vraagteken
        /// </summary>
        public void VBA_SetGoedGeklemd(string value)
        {
            // A null string falls back to No here. Any other string is converted and passed to
            // SetIsBlockInteractionGood.
            if (value == null)
            {
                IsBlockInteractionGood = DefaultIsBlockInteractionGood;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultGoedGeklemdValueSetID"), IsBlockInteractionGood.ToString()));
                return;
            }
            SetIsBlockInteractionGood(DataTypesConverters.ConvertStringToTypeYesNoQuestionMark(value));
        }

        /// <summary>
        /// Sets the unevennes surface of the cover layer, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetUnevenessSurfaceBreakwater(double? value)
        {
            // This and the following setters fall back to 0 and log the default that was used.
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                UnevenessSurfaceBreakwater = DefaultInvalidUnevenessSurfaceBreakwater;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultDOneffenValueSetID"), UnevenessSurfaceBreakwater));
                return;
            }
            UnevenessSurfaceBreakwater = value.GetValueOrDefault();
        }

        /// <summary>
        /// Sets the depth of grouting, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetDepthGrouting(double? value)
        {
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                DepthGrouting = DefaultInvalidDepthGrouting;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultDIngietingValueSetID"), DepthGrouting));
                return;
            }
            DepthGrouting = value.GetValueOrDefault();
        }

        /// <summary>
        /// Sets the thickness of a stone layer, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetThicknessBreuksteenLayer(double? value)
        {
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                ThicknessBreuksteenLayer = DefaultInvalidThicknessBreuksteenLayer;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultBBreuksteenValueSetID"), ThicknessBreuksteenLayer));
                return;
            }
            ThicknessBreuksteenLayer = value.GetValueOrDefault();
        }

        /// <summary>
        /// Sets the thickness of PBA, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetDPBA(double? value)
        {
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                DPBA = DefaultInvalidDPBA;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultDPBAValueSetID"), DPBA));
                return;
            }
            DPBA = value.GetValueOrDefault();
        }

        /// <summary>
        /// Sets the thickness of drainage PBA, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetD15PBA(double? value)
        {
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                D15PBA = DefaultInvalidD15PBA;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultD15PBAValueSetID"), D15PBA));
                return;
            }
            D15PBA = value.GetValueOrDefault();
        }

        /// <summary>
        /// Sets the grouting VGD value, default if invalid value
        /// </summary>
        /// <param name="value"></param>
        public void SetResultVGDMeasurement(double? value)
        {
            if (!value.HasValue || value.Value.IsInvalidDoubleValue())
            {
                ResultVGDMeasurement = DefaultResultVGDMeasurement;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultEVGDIngietingValueSetID"), ResultVGDMeasurement));
                return;
            }
            ResultVGDMeasurement = value.GetValueOrDefault();
        }

        /// <summary>
        /// Soft or hard cover layers are considered grouted
        /// </summary>
        /// <returns>True of grouted, False if not</returns>
        public bool IsGrouted()
        {
            // Any GroutedType other than NotGrouted counts as grouted. The value is set during
            // validation, so call this after Validation for a current answer.
            return GroutedType !=  GroutedType.NotGrouted;
        }

        /// <summary>
        /// IEnumerable Holes
        /// </summary>
        public IEnumerable<Hole> Holes => holes;

        /// <summary>
        /// Returns a hole instance at your desired index, otherwise it returns null
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Hole GetHole(int index)
        {
            // An out-of-range index, negative or not less than the count, returns null instead of
            // indexing.
            return index < 0 || index >= holes.Count() ? null : holes[index];
        }

        /// <summary>
        /// Adds a hole to the total list of holes
        /// </summary>
        public void AddHole(Hole hole)
        {
            // Null is ignored. The same hole instance can be added more than once.
            if (hole == null)
            {
                return;
            }

            holes.Add(hole);
        }

        /// <summary>
        /// Returns true if holes are present, false if not
        /// </summary>
        public bool HolesPresent()
        {
            return holes.Count > 0;
        }

        /// <summary>
        /// Updates all holes
        /// </summary>
        public void UpdateHoles(IEnumerable<Hole> holes)
        {
            // Replaces the list with a new list copied from the sequence. Log settings are pushed
            // to holes only when LogAppender or LogSubject is assigned, so holes added here or
            // through AddHole keep their own settings.
            this.holes = holes.ToList();
        }

        /// <summary>
        /// Total surface of the holes in the cover layer
        /// </summary>
        /// <returns></returns>
        public double HolesArea()
        {
            var holesArea = 0.0;
            if (HolesPresent() == false)
            {
                return holesArea;
            }
            // Sum of GatGrootte times GatAantal. Example: holes of 0.001 x 4 and 0.002 x 1 give
            // 0.006.
            holesArea += holes.Sum(s => s.GatGrootte * s.GatAantal);

            return holesArea;
        }

        /// <summary>
        /// Total number of holes in the cover layer
        /// </summary>
        public int TotalNumberHoles()
        {
            var totalNumberHoles = 0;
            if (HolesPresent() == false)
            {
                return totalNumberHoles;
            }

            // Adds up GatAantal over all holes. An empty list returns 0 through the early return.
            totalNumberHoles += holes.Sum(s => s.GatAantal);
            return totalNumberHoles;
        }
    }
}
