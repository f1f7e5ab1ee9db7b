/*
 * Holds the area-wide input parameters, each starting at a default. Most parameters change only
 * through a setter that takes a nullable value. When that value is null, or for doubles invalid,
 * the setter stores the default and logs an informational message through LogAppender. The storm
 * duration is derived from the area type, and the stored value is read only for the Anders type.
 * Validation first runs hand-written range and presence checks that produce warnings, then appends
 * the attribute-based results from Validator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steentoets.Infrastructure;
using Steentoets.Specification;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
	[Serializable]
	public class AreaInfo : ISafetyFactors, ILogAppender
	{
		/// <summary>
		/// These defaults serve as the initial property values and as the fallback whenever a
		/// setter receives null or an invalid value.
		/// </summary>
		private const double DefaultDensityWater = 1025d;
		private const double DefaultStormDuration = 35d;
		private const int DefaultFormulationVersion = 2015;
		private const AnalysisType DefaultAnalysisType = AnalysisType.SafetyAssessment;
		private const AreaNameType DefaultAreaNameType = AreaNameType.Anders;

		private const string DefaultAreaName = "Anders";
		private const bool DefaultIncludeResidualStrength = true;
		private const bool DefaultIncludeFlowValidation = false;
		private const bool DefaultIncludeNewSlipMethod = true;
		private const bool DefaultUseWaveConditions = false;
		private const bool defaultUseExtraReserve = false;
		private const MeasuringMethodBreuksteenType defaultMeetmethodeBreuksteen = MeasuringMethodBreuksteenType.Reference;

		private const bool DefaultIsProbabilistic = false;
		private const double DefaultDeltaPBA = 0.8;
		private const double DefaultEPBA = 3000d;
		private const double DefaultCPBASand = 64d;
		private const double DefaultCPBAClay = 30d;
		private const double DefaultCPBAFilter = 125d;
		private const double DefaultQPBA = 5d;
		private const double DefaultNuPoissonPBA = 0.35;
		private const double DefaultFactorGradingPBA = 1.2;
		private const bool DefaultIsPBAPresent = true;

		/// <summary>
		/// Backing value for StormDuration. GetStormDurationForAreaName reads it only when
		/// AreaNameType is Anders.
		/// </summary>
		private double stormDuration = DefaultStormDuration;

		public bool IsProbabilistic { get; set; }

		/// <summary>
		/// Null, NaN or InvalidValues.CInvalid falls back to 1025 and logs that value. Any other
		/// number is stored as given, including zero or negatives, which SetAndValidateDensity
		/// later turns into a warning.
		/// </summary>
		public void SetDensityWater(double? value)
		{
			if (value == null || double.IsNaN(value.Value) || value.Value == InvalidValues.CInvalid)
			{
				DensityWater = DefaultDensityWater;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultRhoWaterValueIsSetID"), DensityWater));
			}
			else
			{
				DensityWater = value.Value;
			}
		}

		/// <summary>
		/// Validator checks this attribute, and SetAndValidateDensity additionally warns when the
		/// value is at or below zero.
		/// </summary>
		[GreaterThanOrEqualTo(0.0d)]
		public double DensityWater { get; private set; } = DefaultDensityWater;

		public AnalysisType AnalysisType { get; private set; }

		public void SetAnalysisType(AnalysisType? value)
		{
			if (value == null)
			{
				AnalysisType = DefaultAnalysisType;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultAnalysisTypeValueIsSetID"), AnalysisType.ToString()));
			}
			else
			{
				AnalysisType = value.Value;
			}
		}

		/// <summary>
		/// The getter does not return the stored field directly; it picks a duration from
		/// AreaNameType. For example, after SetStormDuration(20) with Waddenzee the getter still
		/// yields 45, and it yields 20 only once the type is Anders.
		/// </summary>
		[GreaterThanOrEqualTo(0.0d)]
		public double StormDuration
		{
			get
			{
				return GetStormDurationForAreaName(AreaNameType);
			}
			private set
			{
				stormDuration = value;
			}
		}

		/// <summary>
		/// The log message formats the getter's value, so for a non-Anders area it reports the
		/// area-derived duration. For example, falling back with Waddenzee stores 35 but logs 45.
		/// </summary>
		public void SetStormDuration(double? value)
		{
			if (value == null || value.Value.IsInvalidDoubleValue())
			{
				StormDuration = DefaultStormDuration;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultStormDurationValueIsSetID"), StormDuration));
			}
			else
			{
				StormDuration = value.Value;
			}
		}

		/// <summary>
		/// AreaName and AreaNameType change together only through the two SetAreaName overloads.
		/// </summary>
		public string AreaName { get; private set; } = DefaultAreaName;

		public AreaNameType AreaNameType { get; private set; } = DefaultAreaNameType;

		public int FormulationVersion { get; private set; } = DefaultFormulationVersion;

		public void SetIncludeResidualStrength(bool? value)
		{
			if (value == null)
			{
				IncludeResidualStrength = DefaultIncludeResidualStrength;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultIncludeResidualStrengthValueIsSetID"), IncludeResidualStrength.ToString()));
			}
			else
			{
				IncludeResidualStrength = value.Value;
			}
		}

		public bool IncludeResidualStrength { get; private set; } = DefaultIncludeResidualStrength;

		public bool IncludeFlowValidation { get; private set; } = DefaultIncludeFlowValidation;

		public void SetIncludeNewSlipMethod(bool? value)
		{
			if (value == null)
			{
				IncludeNewSlipMethod = DefaultIncludeNewSlipMethod;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultIncludeNewSlipMethodValueIsSetID"), IncludeNewSlipMethod.ToString()));
			}
			else
			{
				IncludeNewSlipMethod = value.Value;
			}
		}

		public bool IncludeNewSlipMethod { get; private set; } = DefaultIncludeNewSlipMethod;

		public bool UseWaveConditions { get; private set; } = DefaultUseWaveConditions;

		public bool UseExtraReserve { get; private set; } = defaultUseExtraReserve;

		public void SetUseWaveConditions(bool? value)
		{
			if (value == null)
			{
				UseWaveConditions = DefaultUseWaveConditions;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultUseWaveConditionsValueIsSetID"), UseWaveConditions.ToString()));
			}
			else
			{
				UseWaveConditions = value.Value;
			}
		}

		public void SetUseExtraReserve(bool? value)
		{
			if (value == null)
			{
				UseExtraReserve = defaultUseExtraReserve;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultUseExtraReserveValueIsSetID"), UseExtraReserve.ToString()));
			}
			else
			{
				UseExtraReserve = value.Value;
			}
		}

		public MeasuringMethodBreuksteenType MeasuringMethodBreuksteen { get; private set; } = defaultMeetmethodeBreuksteen;

		public void SetMeasuringMethodBreuksteen(MeasuringMethodBreuksteenType? value)
		{
			if (value == null)
			{
				MeasuringMethodBreuksteen = defaultMeetmethodeBreuksteen;
				LogAppender.LogInfo(this,
									string.Format(ResourceManager.GetResourceString("DefaultMeasuringMethodBreuksteenSetID"), MeasuringMethodBreuksteen.ToString()));
			}
			else
			{
				MeasuringMethodBreuksteen = value.Value;
			}
		}

		/// <summary>
		/// Set from Area.SetUseParameterIteration.
		/// </summary>
		public bool UseParameterIteration { get; set; } = false;

		public Action<LogMessage> LogAppender { get; set; }

		public SafetyFactors SafetyFactors { get; set; }

		/// <summary>
		/// On null or an invalid double it stores the default and logs the default constant. The
		/// setters for EPBA, CPBASand, CPBAClay, CPBAFilter, QPBA, NuPoissonPBA and
		/// FactorGradingPBA below follow the same pattern with their own defaults.
		/// </summary>
		public void SetDeltaPBA(double? value)
		{
			if (value == null || value.Value.IsInvalidDoubleValue())
			{
				DeltaPBA = DefaultDeltaPBA;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultDeltaPBAValueIsSetID"), DefaultDeltaPBA));
			}
			else
			{
				DeltaPBA = value.Value;
			}
		}

		public double DeltaPBA { get; private set; } = DefaultDeltaPBA;

		public void SetEPBA(double? value)
		{
			if (value == null || value.Value.IsInvalidDoubleValue())
			{
				EPBA = DefaultEPBA;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultEPBAValueIsSetID"), DefaultEPBA));
			}
			else
			{
				EPBA = value.Value;
			}
		}

		public double EPBA { get; private set; } = DefaultEPBA;

		public void SetCPBASand(double? value)
		{
			if (value == null || value.Value.IsInvalidDoubleValue())
			{
				CPBASand = DefaultCPBASand;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultCPBASandValueIsSetID"), DefaultCPBASand));
			}
			else
			{
				CPBASand = value.Value;
			}
		}

		public double CPBASand { get; private set; } = DefaultCPBASand;

		public void SetCPBAClay(double? value)
		{
			if (value == null || value.Value.IsInvalidDoubleValue())
			{
				CPBAClay = DefaultCPBAClay;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultCPBAClayValueIsSetID"), DefaultCPBAClay));
			}
			else
			{
				CPBAClay = value.Value;
			}
		}

		public double CPBAClay { get; private set; } = DefaultCPBAClay;

		public void SetCPBAFilter(double? value)
		{
			if (value == null || value.Value.IsInvalidDoubleValue())
			{
				CPBAFilter = DefaultCPBAFilter;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultCPBAFilterValueIsSetID"), DefaultCPBAFilter));
			}
			else
			{
				CPBAFilter = value.Value;
			}
		}

		public double CPBAFilter { get; private set; } = DefaultCPBAFilter;

		public void SetQPBA(double? value)
		{
			if (value == null || value.Value.IsInvalidDoubleValue())
			{
				QPBA = DefaultQPBA;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultQPBAValueIsSetID"), DefaultQPBA));
			}
			else
			{
				QPBA = value.Value;
			}
		}

		public double QPBA { get; private set; } = DefaultQPBA;

		public void SetNuPoissonPBA(double? value)
		{
			if (value == null || value.Value.IsInvalidDoubleValue())
			{
				NuPoissonPBA = DefaultNuPoissonPBA;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultNuPoissonPBAValueIsSetID"), DefaultNuPoissonPBA));
			}
			else
			{
				NuPoissonPBA = value.Value;
			}
		}

		public double NuPoissonPBA { get; private set; } = DefaultNuPoissonPBA;

		public void SetFactorGradingPBA(double? value)
		{
			if (value == null || value.Value.IsInvalidDoubleValue())
			{
				FactorGradingPBA = DefaultFactorGradingPBA;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultFactorGradingPBAValueIsSetID"), DefaultFactorGradingPBA));
			}
			else
			{
				FactorGradingPBA = value.Value;
			}
		}

		public double FactorGradingPBA { get; private set; } = DefaultFactorGradingPBA;

		/// <summary>
		/// Same fallback as the other flag setters: null restores true and logs it.
		/// </summary>
		public void SetIsPBAPresent(bool? value)
		{
			if (value == null)
			{
				IsPBAPresent = DefaultIsPBAPresent;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultIsPBAPresentValueIsSetID"), DefaultIsPBAPresent.ToString()));
			}
			else
			{
				IsPBAPresent = value.Value;
			}
		}

		public bool IsPBAPresent { get; private set; } = DefaultIsPBAPresent;

		/// <summary>
		/// Text-based variant of SetAnalysisType. Null restores the default and logs it. Any other
		/// text becomes SafetyAssessment unless, after ToUpper, it equals the uppercased Design
		/// identifier or "ONTWERP". For example, "design" gives Design, while "" or "Toets" gives
		/// SafetyAssessment without a log message.
		/// </summary>
		public void VBA_SetAnalysisType(string value)
		{
			if (value == null)
			{
				AnalysisType = DefaultAnalysisType;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultAnalysisTypeValueIsSetID"), AnalysisType.ToString()));
			}
			else
			{
				AnalysisType = AnalysisType.SafetyAssessment;

				if (string.Compare(value.ToUpper(), AnalysisType.Design.ToString().ToUpper(), StringComparison.Ordinal) == 0 ||
				    string.Compare(value.ToUpper(), "Ontwerp".ToUpper(), StringComparison.Ordinal) == 0)
				{
					AnalysisType = AnalysisType.Design;
				}
			}
		}

		/// <summary>
		/// The text is stored as AreaName unchanged, while the type comes from ParseAreaNameType. A
		/// name that matches no known type leaves AreaName as the given text and sets the type to
		/// Anders, so StormDuration then uses the stored duration.
		/// </summary>
		public void SetAreaName(string value)
		{
			if (value == null)
			{
				AreaName = DefaultAreaName;
				AreaNameType = DefaultAreaNameType;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultAreaNameValueIsSetID"), AreaName));
			}
			else
			{
				AreaName = value;
				AreaNameType = ParseAreaNameType(value);
			}
		}

		/// <summary>
		/// AreaName becomes the enum identifier produced by ToString, not the display name the
		/// string overload matches against.
		/// </summary>
		public void SetAreaName(AreaNameType? value)
		{
			if (value == null)
			{
				AreaNameType = DefaultAreaNameType;
				AreaName = DefaultAreaName;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultAreaNameTypeValueIsSetID"), AreaNameType.ToString()));
			}
			else
			{
				AreaNameType = value.Value;
				AreaName = AreaNameType.ToString();
			}
		}

		public void SetFormulationVersion(int? value)
		{
			if (value == null)
			{
				FormulationVersion = DefaultFormulationVersion;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultFormulationVersionValueIsSetID"), FormulationVersion));
			}
			else
			{
				FormulationVersion = value.Value;
			}
		}
		public void SetIncludeFlowValidation(bool? value)
		{
			if (value == null)
			{
				IncludeFlowValidation = DefaultIncludeFlowValidation;
				LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultIncludeFlowValidationValueIsSetID"), IncludeFlowValidation.ToString()));
			}
			else
			{
				IncludeFlowValidation = value.Value;
			}
		}

		/// <summary>
		/// The hand-written checks run before the attribute validation. Null entries from Validator
		/// are dropped, but entries from the hand-written checks are added as they are.
		/// </summary>
		public IEnumerable<ValidationResult> Validation(bool skipWaveValidation = false)
		{
			var resultList = new List<ValidationResult>();

			resultList.AddRange(SetAndValidateParameters(skipWaveValidation));

			resultList.AddRange(Validator.Validate(this).Where(v => v != null).ToList());

			return resultList;
		}

		/// <summary>
		/// Each of these helpers builds a specification over a fixed set of area types and tests
		/// the current AreaNameType against it.
		/// </summary>
		internal bool IsAreaRiver()
		{
			return new AnyOfSpecification<AreaNameType>(new[] {AreaNameType.BovenRivieren, AreaNameType.BenedenRivierenDg12, AreaNameType.BenedenRivierenDg35})
				.IsSatisfiedBy(AreaNameType);
		}

		internal bool IsAreaLake()
		{
			return new AnyOfSpecification<AreaNameType>(new[] {AreaNameType.Randmeren, AreaNameType.IJsselmeer, AreaNameType.Markermeer})
				.IsSatisfiedBy(AreaNameType);
		}

		/// <summary>
		/// These are exactly the two types for which GetStormDurationForAreaName returns 12.
		/// </summary>
		internal bool IsBovenRivierenOrBenedenRivierenDg35()
		{
			return new AnyOfSpecification<AreaNameType>(new[] { AreaNameType.BovenRivieren, AreaNameType.BenedenRivierenDg35 })
				.IsSatisfiedBy(AreaNameType);
		}

		/// <summary>
		/// These checks only read the current properties and assign nothing. They run in the order
		/// density, storm duration, then safety factors, and each contributes zero or one warning.
		/// </summary>
		private IEnumerable<ValidationResult> SetAndValidateParameters(bool skipWaveValidation = false)
		{
			var resultList = new List<ValidationResult>();

			resultList.AddRange(SetAndValidateDensity());
			resultList.AddRange(SetAndValidateStormDuration());
			resultList.AddRange(SetAndValidateStormSafetyFactors(skipWaveValidation));


			return resultList;
		}

		private IEnumerable<ValidationResult> SetAndValidateStormSafetyFactors(bool skipWaveValidation = false)
		{
			var resultList = new List<ValidationResult>();

			// With skipWaveValidation set, a missing SafetyFactors is not reported at all.
			if (skipWaveValidation)
			{
				return resultList;
			}

			if (SafetyFactors == null)
			{
				resultList.Add(new ValidationResult
				{
					MessageType = ValidationResultType.Warning,
					Subject = this,
					Tag = this,
					Text = String.Format(ResourceManager.GetResourceString("ExceptionNoSafetyFactorsDefinedID"))
				});
			}

			return resultList;
		}

		/// <summary>
		/// Reports a warning rather than an error, so a zero or negative density does not stop the
		/// result list from being built.
		/// </summary>
		private IEnumerable<ValidationResult> SetAndValidateDensity()
		{
			var resultList = new List<ValidationResult>();

			if (DensityWater <= 0)
			{
				resultList.Add(new ValidationResult
				{
					MessageType = ValidationResultType.Warning,
					Subject = this,
					Tag = this,
					Text = String.Format(ResourceManager.GetResourceString("ErrorRhoWaterMustBeLargerThanZeroID"), DensityWater)
				});
			}

			return resultList;
		}

		private IEnumerable<ValidationResult> SetAndValidateStormDuration()
		{
			var resultList = new List<ValidationResult>();

			// Only an Anders area can get here. Every other type yields a fixed 35, 45 or 12, so a
			// negative result can only come from a negative value stored by SetStormDuration.
			if (StormDuration < 0)
			{
				resultList.Add(new ValidationResult
				{
					MessageType = ValidationResultType.Warning,
					Subject = this,
					Tag = this,
					Text = String.Format(ResourceManager.GetResourceString("ErrorStormDurationMustBeLargerThanZeroID"), StormDuration)
				});
			}

			return resultList;
		}

		/// <summary>
		/// Compares case-insensitively against each type's display name from EnumerateMethods, in a
		/// fixed order where the first match wins. Anders is the result when nothing matches. The
		/// caller has already excluded null.
		/// </summary>
		private AreaNameType ParseAreaNameType(string value)
		{
			var valueUpperCase = value.ToUpper();

			if (String.CompareOrdinal(valueUpperCase, EnumerateMethods.GetNameForAreaType(AreaNameType.Westerschelde).ToUpper()) == 0)
			{
				return AreaNameType.Westerschelde;
			}
			if (String.CompareOrdinal(valueUpperCase, EnumerateMethods.GetNameForAreaType(AreaNameType.Waddenzee).ToUpper()) == 0)
			{
				return AreaNameType.Waddenzee;
			}
			if (String.CompareOrdinal(valueUpperCase, EnumerateMethods.GetNameForAreaType(AreaNameType.Randmeren).ToUpper()) == 0)
			{
				return AreaNameType.Randmeren;
			}
			if (String.CompareOrdinal(valueUpperCase, EnumerateMethods.GetNameForAreaType(AreaNameType.Oosterschelde).ToUpper()) == 0)
			{
				return AreaNameType.Oosterschelde;
			}
			if (String.CompareOrdinal(valueUpperCase, EnumerateMethods.GetNameForAreaType(AreaNameType.Noordzee).ToUpper()) == 0)
			{
				return AreaNameType.Noordzee;
			}
			if (String.CompareOrdinal(valueUpperCase, EnumerateMethods.GetNameForAreaType(AreaNameType.Markermeer).ToUpper()) == 0)
			{
				return AreaNameType.Markermeer;
			}
			if (String.CompareOrdinal(valueUpperCase, EnumerateMethods.GetNameForAreaType(AreaNameType.IJsselmeer).ToUpper()) == 0)
			{
				return AreaNameType.IJsselmeer;
			}
			if (String.CompareOrdinal(valueUpperCase, EnumerateMethods.GetNameForAreaType(AreaNameType.BovenRivieren).ToUpper()) == 0)
			{
				return AreaNameType.BovenRivieren;
			}
			if (String.CompareOrdinal(valueUpperCase, EnumerateMethods.GetNameForAreaType(AreaNameType.BenedenRivierenDg35).ToUpper()) == 0)
			{
				return AreaNameType.BenedenRivierenDg35;
			}
			if (String.CompareOrdinal(valueUpperCase, EnumerateMethods.GetNameForAreaType(AreaNameType.BenedenRivierenDg12).ToUpper()) == 0)
			{
				return AreaNameType.BenedenRivierenDg12;
			}
			return AreaNameType.Anders;
		}

		/// <summary>
		/// Fixed durations per area type. Waddenzee gives 45, BenedenRivierenDg35 and BovenRivieren
		/// give 12, and Anders returns the stored field. IJsselmeer, Noordzee, Oosterschelde,
		/// Westerschelde and BenedenRivierenDg12 give 35, and so does every unlisted type such as
		/// Randmeren or Markermeer, through the default branch.
		/// </summary>
		private double GetStormDurationForAreaName(AreaNameType type)
		{
			switch (type)
			{
				case AreaNameType.IJsselmeer:
				case AreaNameType.Noordzee:
				case AreaNameType.Oosterschelde:
				case AreaNameType.Westerschelde:
					return DefaultStormDuration;
				case AreaNameType.Waddenzee:
					return 45;
				case AreaNameType.BenedenRivierenDg12:
					return DefaultStormDuration;
				case AreaNameType.BenedenRivierenDg35:
				case AreaNameType.BovenRivieren:
					return 12;
				case AreaNameType.Anders:
					return stormDuration;
				default:
					return DefaultStormDuration;
			}
		}
	}
}
