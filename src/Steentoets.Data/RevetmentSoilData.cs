/*
 * Holds the D15, D50 and D90 values, clay and filter thicknesses, porosity and clay quality of one
 * layer, with double.MinValue meaning a value is not set. Validation runs Validator over the
 * object and then SetLayerParameters. By LayerTypes, SetLayerParameters zeroes the values that do
 * not apply, checks D15 and the others against fixed limits, raises some too-small values and
 * fills missing ones from the rest. A missing porosity is then filled from PorosityTable by
 * SubSoilType. Validation therefore changes stored values, and LayerTypes and SubSoilType need
 * setting first. Messages are ValidationResults tagged with LogSubject, and some Set methods also
 * log through LogAppender.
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
    /// The log appender and log subject fields are marked NonSerialized, so serialization leaves
    /// them out.
    /// </summary>
    [Serializable]
    public class RevetmentSoilData : ILogAppender, ILogSubject
    {
        #region Constructor

        public RevetmentSoilData()
        {
            // Creates the PorosityTable that SetParameterPorosity looks up default porosities in.
            Initialisation();
        }

        #endregion

        #region Validation

        public IEnumerable<ValidationResult> Validation(double coverlayercode)
        {
            // Validator runs first and sees the values as stored. The dependent-parameter step
            // after it can overwrite D15, D50, D90, both thicknesses and porosity, so a later
            // Validation call works on the changed values.
            List<ValidationResult> results = Validator.Validate(this).ToList();
            results.AddRange(SetAndValidateDependentParameters(coverlayercode));
            return results;
        }

        #region SetAndValidateDependentParameters

        private IEnumerable<ValidationResult> SetAndValidateDependentParameters(double coverlayercode)
        {
            List<ValidationResult> results = new List<ValidationResult>();
            // Layer checks run before the porosity default. An early return inside
            // SetLayerParameters ends only that step, so a missing porosity is still filled after
            // a layer error.
            results.AddRange(SetLayerParameters(coverlayercode));
            results.AddRange(SetParameterPorosity());
            return results;
        }

        private IEnumerable<ValidationResult> SetLayerParameters(double coverlayercode)
        {
            List<ValidationResult> results = new List<ValidationResult>();
            // Cover layer codes this specification accepts (its list holds 11.6 and 11.7) switch
            // both filter layer types to a separate set of D15 limits.
            AnyOfSpecification<double> verkalitCoverLayerCodes = new AnyOfSpecification<double>(new[]
            {
                11.6, 11.7
            });
            // Only the four layer types below are handled. Any other LayerTypes value leaves every
            // field unchanged and adds no message.
            switch (LayerTypes)
            {
                case LayerTypes.UpperFilterLayer:
                    // A filter layer has no clay, so ThicknessClay is zeroed whatever was set
                    // before.
                    ThicknessClay = 0;
                    // A missing first-filter thickness is reported, but the D15 checks below still
                    // run.
                    if (ThicknessFilterLayer.AlmostEquals(double.MinValue))
                    {
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(
                                    ResourceManager.GetResourceString("ErrorFirstFilterThicknessMissingID"),
                                    ThicknessFilterLayer)
                        });
                    }

                    if (D15.AlmostEquals(double.MinValue))
                    {
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(ResourceManager.GetResourceString("ErrorFirstFilterD15NotSetID"),
                                    D15)
                        });
                        // Without D15, no limit check or D50 default can be applied, so the
                        // first-filter checks stop here.
                        return results;
                    }

                    // For accepted codes: D15 below 0.00001 is an error, and below 0.0001 it is
                    // raised to 0.0001 with a warning. Above 0.3 and above 0.008 each add a
                    // warning, so D15 = 0.5 gets both warnings.
                    if (verkalitCoverLayerCodes.IsSatisfiedBy(coverlayercode))
                    {
                        if (D15 < 0.00001)
                        {
                            results.Add(new ValidationResult
                            {
                                MessageType = ValidationResultType.Error,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    string.Format(
                                        ResourceManager.GetResourceString(
                                            "ErrorFirstFilterD15TeFijnVerkalitID"), D15)
                            });
                            return results;
                        }
                        if (D15 < 0.0001)
                        {
                            results.Add(new ValidationResult
                            {
                                MessageType = ValidationResultType.Warning,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    string.Format(
                                        ResourceManager.GetResourceString(
                                            "WarningFirstFilterD15TeFijnVerkalitResetID"), D15)
                            });
                            // The value is raised rather than rejected. For example, D15 = 0.00005
                            // becomes 0.0001, and a missing D50 is later filled from the raised
                            // value as 0.00012.
                            SetD15(0.0001);
                        }
                        if (D15 > 0.3)
                        {
                            results.Add(new ValidationResult
                            {
                                MessageType = ValidationResultType.Warning,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    string.Format(
                                        ResourceManager.GetResourceString(
                                            "WarningFirstFilterOnnauwkeurigTeGrofVerkalitID"), D15)
                            });
                        }
                        if (D15 > 0.008)
                        {
                            results.Add(new ValidationResult
                            {
                                MessageType = ValidationResultType.Warning,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    string.Format(
                                        ResourceManager.GetResourceString(
                                            "WarningFirstFilterD15FijnerFilterHogerStabiliteitVerkalitID"), D15)
                            });
                        }
                    }
                    else
                    {
                        // For other cover layer codes, D90 of a first filter layer is set to 0.0.
                        D90 = 0.0;
                        // D15 is already known not to be double.MinValue here, so this catches
                        // other negative values, and only when the layer has a positive thickness.
                        if (D15 < 0 && ThicknessFilterLayer > 0)
                        {
                            results.Add(new ValidationResult
                            {
                                MessageType = ValidationResultType.Error,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    string.Format(ResourceManager.GetResourceString("ErrorFirstFilterD15NotSetID"),
                                        D15)
                            });
                            return results;
                        }
                        // For other codes: below 0.0005 is an error that ends the checks, from
                        // 0.0005 up to 0.003 is raised to 0.003 with a warning, and above 0.3 only
                        // warns. For example, D15 = 0.001 becomes 0.003, so a missing D50 then
                        // defaults to 0.0036.
                        if (D15 < 0.0005)
                        {
                            results.Add(new ValidationResult
                            {
                                MessageType = ValidationResultType.Error,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    string.Format(ResourceManager.GetResourceString("ErrorFirstFilterD15TeFijnID"),
                                        D15)
                            });
                            return results;
                        }
                        if (D15 < 0.0030)
                        {
                            results.Add(new ValidationResult
                            {
                                MessageType = ValidationResultType.Warning,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    string.Format(
                                        ResourceManager.GetResourceString("WarningFirstFilterTeFijnResetID"), D15)
                            });
                            SetD15(0.003);
                        }
                        if (D15 > 0.3)
                        {
                            results.Add(new ValidationResult
                            {
                                MessageType = ValidationResultType.Warning,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    string.Format(
                                        ResourceManager.GetResourceString(
                                            "WarningFirstFilterOnnauwkeurigTeGrofID"), D15)
                            });
                        }
                    }

                    // A thickness above 1.0 only adds a warning, and the value is kept.
                    if (ThicknessFilterLayer > 1.0)
                    {
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Warning,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(
                                    ResourceManager.GetResourceString(
                                        "WarningFirstFilterOnnauwkeurigGroteFilterLaagDikteID"), ThicknessFilterLayer)
                        });
                    }

                    #region D50 FirstFilterLayer

                    // A missing D50 defaults to 1.2 times D15 after any raising; for example, D15
                    // = 0.005 gives D50 = 0.006. The message formats the field d50, so it shows
                    // the new value.
                    if (D50.AlmostEquals(double.MinValue) && !D15.AlmostEquals(double.MinValue))
                    {
                        SetD50(1.2 * D15);
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Information,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(
                                    ResourceManager.GetResourceString("DefaultFirstFilterD50ValueIsSetID"),
                                    d50)
                        });
                    }
                    // By here D15 is positive, so a defaulted D50 of 1.2 × D15 is always larger.
                    // Only an entered D50 below D15 reaches this error.
                    if (D15 > D50)
                    {
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(
                                    ResourceManager.GetResourceString("ErrorFirstFilterD15LargerThanD50ID"),
                                    D15, D50)
                        });
                        return results;
                    }

                    #endregion

                    break;
                case LayerTypes.SecondFilterLayer:
                    ThicknessClay = 0;
                    // For the second filter, a missing thickness ends the checks at once instead
                    // of only being reported.
                    if (ThicknessFilterLayer.AlmostEquals(double.MinValue))
                    {
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(
                                    ResourceManager.GetResourceString("ErrorSecondFilterThicknessMissingID"),
                                    ThicknessFilterLayer)
                        });
                        return results;
                    }
                    // A missing D15 ends the checks only when the thickness is positive. With zero
                    // thickness and no D15, every guard below skips it, D15 > D50 is false for
                    // double.MinValue, and only D90 may be zeroed.
                    if (ThicknessFilterLayer > 0.0 && D15.AlmostEquals(double.MinValue))
                    {
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(
                                    ResourceManager.GetResourceString("ErrorSecondFilterD15NotSetID"),
                                    D15)
                        });
                        return results;
                    }

                    if (verkalitCoverLayerCodes.IsSatisfiedBy(coverlayercode))
                    {
                        // Here a D15 below 0.00001 is reported without ending the checks and
                        // without raising the value. The guard keeps an unset D15 out of the
                        // comparison.
                        if (!D15.AlmostEquals(double.MinValue) && D15 < 0.00001)
                        {
                            results.Add(new ValidationResult
                            {
                                MessageType = ValidationResultType.Error,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    string.Format(ResourceManager.GetResourceString(
                                        "ErrorSecondFilterD15TeFijnVerkalitID"), D15)
                            });
                        }
                        if (D15 > 0.3)
                        {
                            results.Add(new ValidationResult
                            {
                                MessageType = ValidationResultType.Warning,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    string.Format(ResourceManager.GetResourceString(
                                        "WarningSecondFilterOnnauwkeurigTeGrofVerkalitID"), D15)
                            });
                        }
                    }
                    else
                    {
                        D90 = 0.0;
                        if (D15 < 0 && ThicknessFilterLayer > 0)
                        {
                            results.Add(new ValidationResult
                            {
                                MessageType = ValidationResultType.Error,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    string.Format(ResourceManager.GetResourceString("ErrorSecondFilterD15NotSetID"),
                                        D15)
                            });
                            return results;
                        }
                        // Below 0.0005 is an error that ends the checks. This layer type has no
                        // raise to 0.003 and no warning band below it.
                        if (!D15.AlmostEquals(double.MinValue) && D15 < 0.00050)
                        {
                            results.Add(new ValidationResult
                            {
                                MessageType = ValidationResultType.Error,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    string.Format(ResourceManager.GetResourceString("ErrorSecondFilterD15TeFijnID"),
                                        D15)
                            });
                            return results;
                        }
                        if (D15 > 0.3)
                        {
                            results.Add(new ValidationResult
                            {
                                MessageType = ValidationResultType.Warning,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    string.Format(
                                        ResourceManager.GetResourceString(
                                            "WarningSecondFilterOnnauwkeurigTeGrofID"), D15)
                            });
                        }
                    }

                    #region D50 SecondFilterLayer

                    // Same 1.2 × D15 default as for the first filter, applied only when D15 is
                    // set.
                    if (D50.AlmostEquals(double.MinValue) && !D15.AlmostEquals(double.MinValue))
                    {
                        SetD50(1.2 * D15);
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Information,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(
                                    ResourceManager.GetResourceString("DefaultSecondFilterD50ValueIsSetID"),
                                    d50)
                        });
                    }
                    if (D15 > D50)
                    {
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(
                                    ResourceManager.GetResourceString("ErrorSecondFilterD15LargerThanD50ID"),
                                    D15, D50)
                        });
                        return results;
                    }

                    #endregion

                    break;
                case LayerTypes.SandLayer:
                    // A sand layer has neither clay nor filter thickness, so both are set to 0.0.
                    ThicknessClay = 0.0;
                    ThicknessFilterLayer = 0.0;

                    #region D50 SoilLayer

                    // The three fills run in order, and each sees the result of the one before. A
                    // missing D50 comes from 1.4 × D15, or from the fixed value below when both
                    // are missing. Then a missing D15 comes from D50 / 1.4 and a missing D90 from
                    // 1.2 × D50. For example, D15 = 0.0001 alone gives D50 = 0.00014 and D90 =
                    // 0.000168.
                    if (D50.AlmostEquals(double.MinValue) && !D15.AlmostEquals(double.MinValue))
                    {
                        SetD50(1.4 * D15);
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Information,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(ResourceManager.GetResourceString("DefaultD50ValueIsSetID"), d50)
                        });
                    }
                    if (D50.AlmostEquals(double.MinValue) && D15.AlmostEquals(double.MinValue))
                    {
                        // With D15 and D50 both missing, the later steps then derive D15 ≈
                        // 0.0000929 and D90 = 0.000156 from this value.
                        SetD50(0.00013000000000000002);
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Information,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(ResourceManager.GetResourceString("DefaultD50ValueIsSetID"), d50)
                        });
                    }
                    if (!D50.AlmostEquals(double.MinValue) && D15.AlmostEquals(double.MinValue))
                    {
                        SetD15(D50 / 1.4);
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Information,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(ResourceManager.GetResourceString("DefaultD15ValueIsSetID"), d15)
                        });
                    }
                    if (!D50.AlmostEquals(double.MinValue) && D90.AlmostEquals(double.MinValue))
                    {
                        SetD90(1.2 * D50);
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Information,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(ResourceManager.GetResourceString("DefaultD90ValueIsSetID"), d90)
                        });
                    }
                    // After the fills all three values are set, so this checks that D15 ≤ D50 ≤
                    // D90. Values derived from a positive D15 or D50 keep this order, so mainly
                    // entered values can fail it.
                    if (D90 < D50 || D50 < D15)
                    {
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(
                                    ResourceManager.GetResourceString("ErrorSandD90D50D15CheckID"),
                                    D15, D50, D90)
                        });
                        return results;
                    }
                    // A sand D15 above 0.001 is an error, and a derived D15 counts too. An entered
                    // D50 above 0.0014 with no D15 gives D15 > 0.001 and fails here.
                    if (D15 > 0.001)
                    {
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(ResourceManager.GetResourceString("ErrorSandD15TooLargeID"), D15)
                        });
                        return results;
                    }

                    #endregion

                    break;
                case LayerTypes.ClayLayer:
                    // A clay layer carries no D15 or filter thickness. Both are set to 0.0 through
                    // the private setters, bypassing SetD15 and SetThicknessFilterLayer.
                    D15 = 0.0;
                    ThicknessFilterLayer = 0.0;

                    #region D50 SoilLayer

                    // A missing clay D50 becomes 0.0. Because D50 is then no longer
                    // double.MinValue, a missing D90 also becomes 0.0 in the next step.
                    if (D50.AlmostEquals(double.MinValue))
                    {
                        D50 = 0.0;
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Information,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(ResourceManager.GetResourceString("DefaultD50ValueIsSetID"), d50)
                        });
                    }
                    if (!D50.AlmostEquals(double.MinValue) && D90.AlmostEquals(double.MinValue))
                    {
                        D90 = 0.0;
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Information,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(ResourceManager.GetResourceString("DefaultD90ValueIsSetID"), d90)
                        });
                    }
                    // Reported as an error. As the last clay step, no early return is needed.
                    if (D90 < D50)
                    {
                        results.Add(new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                string.Format(ResourceManager.GetResourceString("ErrorClayD90D50CheckID"), D50, D90)
                        });
                    }

                    #endregion

                    break;
            }

            return results;
        }

        /// <summary>
        /// Porosity is filled only while it is still double.MinValue. An entered porosity is kept
        /// and produces no message.
        /// </summary>
        private IEnumerable<ValidationResult> SetParameterPorosity()
        {
            List<ValidationResult> results = new List<ValidationResult>();
            if (!Porosity.AlmostEquals(double.MinValue))
            {
                return results;
            }
            // The default comes from the PorosityTable entry for SubSoilType and passes through
            // SetPorosity, so a table value that InvalidValues rejects is stored as
            // double.MinValue.
            SetPorosity(PorosityTable.GetPorosityItem(SubSoilType).Porosity);

            var messagePorosity = string.Format(ResourceManager.GetResourceString("DefaultNfValueIsSetID"), nf);
            // When the stored porosity satisfies OneOrMoreInvalid, a message without the value
            // replaces the one that shows nf.
            if (new OneOrMoreInvalid().IsSatisfiedBy(Porosity))
            {
                messagePorosity = string.Format(ResourceManager.GetResourceString("DefaultNfValueIsSetNVTID"));
            }
            results.Add(new ValidationResult()
            {
                MessageType = ValidationResultType.Information,
                Subject = LogSubject,
                Tag = LogSubject,
                Text = messagePorosity
            });
            return results;
        }

        #endregion

        #endregion

        #region Validation parameters

        /// <summary>
        /// double.MinValue marks "not set" for every numeric field. The checks compare against it
        /// with AlmostEquals, since the fields are not nullable.
        /// </summary>
        private const double DefaultInvalidD15 = double.MinValue;
        private const double DefaultInvalidD50 = double.MinValue;
        private const double DefaultInvalidD90 = double.MinValue;
        private const double DefaultInvalidThicknessClay = double.MinValue;
        /// <summary>
        /// Clay thickness falls back to 0.0 rather than the sentinel when SetThicknessClay gets
        /// absent or invalid input.
        /// </summary>
        private const double DefaultThicknessClay = 0.0;
        private const double DefaultInvalidThicknessFilterLayer = double.MinValue;
        private const double DefaultInvalidPorosity = double.MinValue;
        private const double DefaultAf = double.MinValue;
        private const double DefaultBf = double.MinValue;
        private const double DefaultKf = double.MinValue;
        private const ClayQualityType DefaultClayQuality = ClayQualityType.None;

        #endregion

        #region Readonly properties

        private PorosityTable PorosityTable
        {
            get; set;
        }

        #endregion

        #region Properties

        private double d15 = DefaultInvalidD15;
        /// <summary>
        /// These properties have private setters, so outside code changes values through the Set
        /// methods below. Those methods map absent or invalid input to the sentinel or to a
        /// default.
        /// </summary>
        public double D15
        {
            get
            {
                return d15;
            }
            private set
            {
                d15 = value;
            }
        }

        private double d50 = DefaultInvalidD50;
        public double D50
        {
            get
            {
                return d50;
            }
            private set
            {
                d50 = value;
            }
        }

        private double d90 = DefaultInvalidD90;
        public double D90
        {
            get
            {
                return d90;
            }
            private set
            {
                d90 = value;
            }
        }

        private double bklei = DefaultInvalidThicknessClay;
        public double ThicknessClay
        {
            get
            {
                return bklei;
            }
            private set
            {
                bklei = value;
            }
        }

        private double bfilter = DefaultInvalidThicknessFilterLayer;
        public double ThicknessFilterLayer
        {
            get
            {
                return bfilter;
            }
            private set
            {
                bfilter = value;
            }
        }

        private double nf = DefaultInvalidPorosity;
        public double Porosity
        {
            get
            {
                return nf;
            }
            private set
            {
                nf = value;
            }
        }

        /// <summary>
        /// Public fields that start at double.MinValue. No Set method or check in this class
        /// touches them.
        /// </summary>
        public double Af = DefaultAf;

        public double Bf = DefaultBf;

        public double Kf = DefaultKf;

        private ClayQualityType kleikwaliteit = DefaultClayQuality;
        public ClayQualityType ClayQuality
        {
            get
            {
                return kleikwaliteit;
            }
            private set
            {
                kleikwaliteit = value;
            }
        }

        /// <summary>
        /// SetLayerParameters switches on this value to choose which checks and defaults apply, so
        /// it must hold the layer's type before Validation.
        /// </summary>
        public LayerTypes LayerTypes
        {
            get; set;
        }

        /// <summary>
        /// Key used to look up the default porosity in PorosityTable when none was entered.
        /// </summary>
        public SubSoilType SubSoilType
        {
            get; set;
        }

        /// <summary>
        /// Not serialized, so after deserialisation the appender is null until it is set again.
        /// </summary>
        [NonSerialized]
        private Action<LogMessage> logAppender;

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

        [NonSerialized]
        private object logSubject;

        public object LogSubject
        {
            get
            {
                // Falls back to this object, so every message has a subject even when none was
                // assigned or after deserialisation.
                return logSubject ?? this;
            }
            set
            {
                logSubject = value;
            }
        }

        #endregion

        #region Set functions

        public void SetLogAppender(Action<LogMessage> value)
        {
            logAppender = value;
        }

        /// <summary>
        /// Null, or a value that InvalidValues reports as invalid, stores the sentinel, so passing
        /// null marks D15 as not set.
        /// </summary>
        public void SetD15(double? value)
        {
            if (!value.HasValue || InvalidValues.IsInvalidDoubleValue(value.GetValueOrDefault()))
            {
                d15 = double.MinValue;
            }
            else
            {
                d15 = value.GetValueOrDefault();
            }
        }

        public void SetD50(double? value)
        {
            if (!value.HasValue
                || InvalidValues.IsInvalidDoubleValue(value.GetValueOrDefault()))
            {
                d50 = double.MinValue;
            }
            else
            {
                d50 = value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Stores any value other than null, NaN or InvalidValues.CInvalid; those three become the
        /// sentinel.
        /// </summary>
        public void SetD90(double? value)
        {
            if (value.HasValue &&
                !double.IsNaN(value.Value) &&
                value != InvalidValues.CInvalid)
            {
                d90 = value.GetValueOrDefault();
            }
            else
            {
                d90 = double.MinValue;
            }
        }

        /// <summary>
        /// Absent or invalid input becomes 0.0, and an information message is logged through
        /// LogAppender.
        /// </summary>
        public void SetThicknessClay(double? value)
        {
            if (!value.HasValue || InvalidValues.IsInvalidDoubleValue(value.GetValueOrDefault()))
            {
                bklei = DefaultThicknessClay;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultBKleiValueIsSetID"), bklei));
            }
            else
            {
                bklei = value.GetValueOrDefault(double.MinValue);
            }
        }

        public void SetThicknessFilterLayer(double? value)
        {
            // Negative input is treated like absent input: the sentinel is stored and a message is
            // logged. The filter checks then report the thickness as missing.
            if (!value.HasValue || value.GetValueOrDefault() < 0 || InvalidValues.IsInvalidDoubleValue(value.GetValueOrDefault()))
            {
                bfilter = double.MinValue;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultBFilterValueIsSetID"), bfilter));
            }
            else
            {
                bfilter = value.GetValueOrDefault();
            }
        }

        public void SetPorosity(double? value)
        {
            if (!value.HasValue || InvalidValues.IsInvalidDoubleValue(value.GetValueOrDefault()))
            {
                nf = double.MinValue;
            }
            else
            {
                nf = value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Null resets clay quality to ClayQualityType.None and logs that value. Any other value is
        /// stored as given.
        /// </summary>
        public void SetClayQuality(ClayQualityType? value)
        {
            if (!value.HasValue)
            {
                kleikwaliteit = DefaultClayQuality;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultKleiKwaliteitValueIsSetID"), kleikwaliteit.ToString()));
            }
            else
            {
                kleikwaliteit = value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Takes clay quality as text. Null resets it to None with a log message. Other text is
        /// converted by DataTypesConverters and then stored through SetClayQuality.
        /// </summary>
        public void VBA_SetKleiKwaliteit(string value)
        {
            if (value == null)
            {
                kleikwaliteit = DefaultClayQuality;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultKleiKwaliteitValueIsSetID"), kleikwaliteit.ToString()));
            }
            else
            {
                SetClayQuality(DataTypesConverters.ConvertToClayQualityType(value));
            }
        }

        #endregion

        #region Initialisation

        private void Initialisation()
        {
            PorosityTable = new PorosityTable();
        }

        #endregion
    }
}
