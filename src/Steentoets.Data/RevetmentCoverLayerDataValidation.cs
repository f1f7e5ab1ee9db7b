/*
 * Validates the cover layer data and, while doing so, derives the inputs that were left unset. It
 * also passes the log target on to the holes. Validation runs the dependent-parameter steps in a
 * fixed order. These steps replace double.MinValue markers and zeros with derived values and
 * overwrite GroutedType and IsBlockInteractionGood, collecting info, warning and error results. It
 * then adds each hole's own results and the attribute checks of Validator.Validate. Because the
 * steps change the object's state, a second run starts from the derived values rather than the
 * original markers and can take different branches.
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
    /// Data class for revetment cover layer
    /// </summary>
    public partial class RevetmentCoverLayerData : ILogAppender, ILogSubject
    {
        #region Attributes
        /// <summary>
        /// Kept out of serialization. The log target and subject are supplied at run time through
        /// the properties below.
        /// </summary>
        [NonSerialized]
        private Action<LogMessage> logAppender;

        [NonSerialized]
        private object logSubject;

        #endregion Attributes

        #region Overrides of Object
        public override string ToString()
        {
            return "Top Layer Data";
        }

        #endregion Overrides of Object

        #region Implementation of ILogAppender
        /// <summary>
        /// Sets LogAppender
        /// </summary>
        private void SetLogAppender(Action<LogMessage> value)
        {
            // Pushes the appender to the holes present at this moment. Holes added later do not
            // receive it.
            logAppender = value;

            foreach (var hole in Holes)
            {
                hole.LogAppender = value;
            }
        }

        /// <summary>
        /// LogAppender Property
        /// </summary>
        public Action<LogMessage> LogAppender
        {
            get { return logAppender; }   // Get the LogAppender
            set { SetLogAppender(value); } // Set the LogAppender
        }

        /// <summary>
        /// LogSubject Property
        /// </summary>
        public object LogSubject
        {
            get
            {
                // With no subject assigned, log messages name this object itself.
                return logSubject ?? this;
            }
            set
            {
                logSubject = value;
                foreach (var hole in Holes)
                {
                    hole.LogSubject = value;
                }
            }
        }
        #endregion Implementation of ILogAppender

        #region Validation

        /// <summary>
        /// Validation Function, checks data class defines and sets the correct dependent parameters
        /// and validates the whole class attributes.
        /// </summary>
        /// <returns>Returns the errors raised by validation</returns>
        public IEnumerable<ValidationResult> Validation()
        {
            var errors = new List<ValidationResult>();
            // Dependent parameters are derived first, so the attribute checks in
            // Validator.Validate below see derived values. For example, a joint width filled from
            // CalculateS is checked instead of the double.MinValue marker.
            errors.AddRange(SetAndValidateDependentParameters());
            foreach (var errorGroup in Holes.Select(hole => hole.Validation()))
            {
                errors.AddRange(errorGroup);
            }
            errors.AddRange(Validator.Validate(this).ToList());
            return errors;
        }

        /// <summary>
        /// Method to get the value of gatGrootte of the material item of 
        /// gat 1, gat 2, gat 3
        /// </summary>
        /// <param name="index"></param>
        /// <returns>gat grootte value</returns>
        public double GetGatGrootte(int index)
        {
            // Only indexes 0 to 2 read a hole. Any other index returns 0.
            double gatGrootte = 0;
            if (index >= 0 && index <= 2)
            {
                gatGrootte = holes[index].GatGrootte;
            }
            return gatGrootte;
        }

        /// <summary>
        /// Method to get the value of gatAantal of the material item of 
        /// gat 1, gat 2, gat 3
        /// </summary>
        /// <param name="index"></param>
        /// <returns>gat aantal value</returns>
        public int GetGatAantal(int index)
        {
            int gatAantal = 0;
            if (index >= 0 && index <= 2)
            {
                gatAantal = holes[index].GatAantal;
            }
            return gatAantal;
        }

        private IEnumerable<ValidationResult> SetAndValidateDependentParameters()
        {
            var validationErrors = new List<ValidationResult>();

            // The order is significant. The next step sets GroutedType, which the joint-filling,
            // joint and omega steps read through IsGrouted.
            validationErrors.AddRange(SetAndValidateBlokParameters());

            validationErrors.AddRange(SetAndValidateIngegotenParameters());

            validationErrors.AddRange(SetAndValidateInwasParameters());

            // Runs after SetAndValidateInwasParameters, so the check there reads
            // IsBlockInteractionGood before any reset made here.
            validationErrors.AddRange(SetAndValidateGeklemdParameters());

            validationErrors.AddRange(SetAndValidateJointParameters());

            // Omega runs after the joint step, so joint widths filled there can be used to derive
            // RelativeOpenArea.
            validationErrors.AddRange(SetAndValidateParameterOmega());

            validationErrors.AddRange(SetAndValidateParameterRho());

            validationErrors.AddRange(SetAndValidateParameterD());

            // Opening runs last because the DefinedByJointWidth case reads the joint widths
            // produced by the earlier steps.
            validationErrors.AddRange(SetAndValidateParameterOpening());

            return validationErrors;
        }

        private IEnumerable<ValidationResult> SetAndValidateGeklemdParameters()
        {
            var validationErrors = new List<ValidationResult>();

            // For material codes 11.6 and 11.7, the block interaction is forced to No whatever was
            // entered, and this is reported as information.
            if (CoverLayerMaterial != null && new AnyOfSpecification<double>(11.6, 11.7).IsSatisfiedBy(CoverLayerMaterial.Code()))
            {
                IsBlockInteractionGood = YesNoQuestionMark.No;
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Information,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("InfoResetGeklemdVerkalitID"))
                    });
            }

            return validationErrors;
        }

        private IEnumerable<ValidationResult> SetAndValidateBlokParameters()
        {
            var validationErrors = new List<ValidationResult>();

            // Either dimension above 0.6 gives a warning, for example blocks of 0.7 by 0.3.
            if (BlockWidth > 0.6 || BlockLength > 0.6)
            {
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Warning,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("WarningBBlokLBlokToLargeID"), BlockWidth, BlockLength)
                    });
            }

            if (HolesPresent())
            {
                var surface = BlockLength * BlockWidth;
                var holesArea = Holes.Sum(hole => hole.GatGrootte * hole.GatAantal);

                // Example: a 0.3 by 0.3 block has a surface of 0.09, so the threshold is 0.03;
                // holes totalling 0.04 give a warning.
                if (holesArea > surface / 3)
                {
                    validationErrors.Add(
                        new ValidationResult
                        {
                            MessageType = ValidationResultType.Warning,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text = String.Format(ResourceManager.GetResourceString("WarningSurfaceHolesToLargeID"), holesArea)
                        });
                }
            }

            return validationErrors;
        }

        private IEnumerable<ValidationResult> SetAndValidateIngegotenParameters()
        {
            var validationErrors = new List<ValidationResult>();

            // Reset on every run, so the result depends only on the current material and grouting
            // inputs.
            GroutedType = GroutedType.NotGrouted;

            if (CoverLayerMaterial == null)
            {
                return validationErrors;
            }

            // TertiaryID 1 and 2 are always grouted. Codes 0, 3 and 9 are grouted asphalt only
            // when both the grouting depth and the VGD result are positive. All other codes stay
            // NotGrouted.
            switch (CoverLayerMaterial.TertiaryID)
            {
                case 0:
                case 3:
                case 9:
                    if (DepthGrouting > 0 && ResultVGDMeasurement > 0)
                    {
                        GroutedType = GroutedType.GroutedAsphalt;
                        validationErrors.Add(
                            new ValidationResult
                            {
                                MessageType = ValidationResultType.Warning,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text = String.Format(ResourceManager.GetResourceString("WarningToplayerIngietAsphaltID"), DepthGrouting, ResultVGDMeasurement)
                            });
                    }
                    else if (DepthGrouting > 0 && ResultVGDMeasurement <= 0)
                    {
                        // A depth without a VGD result leaves the layer NotGrouted and stores 0 as
                        // the VGD result through the setter, with a warning.
                        SetResultVGDMeasurement(DefaultResultVGDMeasurement);
                        validationErrors.Add(
                            new ValidationResult
                            {
                                MessageType = ValidationResultType.Warning,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text = String.Format(ResourceManager.GetResourceString("WarningIsIngegotenID"), DepthGrouting, ResultVGDMeasurement)
                            });
                    }
                    break;

                case 1: GroutedType = GroutedType.GroutedAsphalt; break;

                case 2: GroutedType = GroutedType.GroutedConcrete; break;
            }

            // If VGD is too large, write an error
            if (ResultVGDMeasurement > 1000)
            {
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Error,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = string.Format(ResourceManager.GetResourceString("ErrorEVGDTooLargeID"), ResultVGDMeasurement)
                    });
            }

            return validationErrors;
        }

        private IEnumerable<ValidationResult> SetAndValidateJointParameters()
        {
            var validationErrors = new List<ValidationResult>();

            if (CoverLayerMaterial == null)
            {
                return validationErrors;
            }

            // Grouted with no joint widths and no open area: both widths become 0 and the
            // remaining checks are skipped. The omega step then derives RelativeOpenArea from zero
            // joints, which gives only the hole share (0 without holes).
            if (IsGrouted() && WidthJointsParallelWaterLine.AlmostEquals(double.MinValue) && WidthJointsPerpendicularWaterLine.AlmostEquals(double.MinValue) && RelativeOpenArea.AlmostEquals(double.MinValue))
            {
                WidthJointsParallelWaterLine = 0;
                WidthJointsPerpendicularWaterLine = 0;
                return validationErrors;
            }

            // double.MinValue is below 1E-10, so unset widths count as missing here. Column
            // materials always take this branch, so any widths they were given are replaced by
            // CalculateS.
            if ((!HolesPresent() && (WidthJointsPerpendicularWaterLine < 1E-10 && WidthJointsParallelWaterLine < 1E-10)) || CoverLayerMaterial.IsCoverLayerColumn())
            {
                // Requiring a valid S stops the 0.8 factor from being applied to the
                // double.MinValue marker, which would then no longer match it in AlmostEquals
                // checks.
                var isPbaOverlaging = CoverLayerMaterial.IsPBAOverlaging() && !CalculateS().AlmostEquals(double.MinValue);
                WidthJointsPerpendicularWaterLine = isPbaOverlaging ? 0.8 * CalculateS() : CalculateS();
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Information,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("DefaultSsValueSetID"), WidthJointsPerpendicularWaterLine)
                    });
                WidthJointsParallelWaterLine = isPbaOverlaging ? 0.8 * CalculateS() : CalculateS();
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Information,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("DefaultSlValueSetID"), WidthJointsParallelWaterLine)
                    });
            }
            else if (WidthJointsPerpendicularWaterLine < 1E-10 && WidthJointsParallelWaterLine > 0)
            {
                // Only the perpendicular width is missing, so it copies the parallel width; for
                // example, 0.005 gives 0.005 for both.
                WidthJointsPerpendicularWaterLine = WidthJointsParallelWaterLine;
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Information,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("DefaultSsValueSetID"), WidthJointsPerpendicularWaterLine)
                    });
            }
            else if (WidthJointsParallelWaterLine < 1E-10 && WidthJointsPerpendicularWaterLine > 0)
            {
                // Mirror case: only the parallel width is missing, so it copies the perpendicular
                // width.
                WidthJointsParallelWaterLine = WidthJointsPerpendicularWaterLine;
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Information,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("DefaultSlValueSetID"), WidthJointsParallelWaterLine)
                    });
            }
            else if (WidthJointsPerpendicularWaterLine < 1E-10 && WidthJointsParallelWaterLine < 1E-10)
            {
                // Reached only when holes are present and both widths are missing. Both widths
                // take CalculateS without the PBA factor.
                WidthJointsPerpendicularWaterLine = CalculateS();
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Information,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("DefaultSsValueSetID"), WidthJointsPerpendicularWaterLine)
                    });
                WidthJointsParallelWaterLine = CalculateS();
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Information,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("DefaultSlValueSetID"), WidthJointsParallelWaterLine)
                    });
            }

            // Negative widths are an error, but markers that are still unset are excluded because
            // the omega step handles them. Example: -0.001 gives an error, while 0.25 falls
            // through to the error below for widths above 0.2.
            if ((WidthJointsParallelWaterLine < 0 || WidthJointsPerpendicularWaterLine < 0) && !(WidthJointsParallelWaterLine.AlmostEquals(double.MinValue) || WidthJointsPerpendicularWaterLine.AlmostEquals(double.MinValue)))
            {
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Error,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("ErrorJointWidthTooSmallID"), WidthJointsParallelWaterLine, WidthJointsPerpendicularWaterLine)
                    });
            }
            else if (WidthJointsParallelWaterLine > 0.2 || WidthJointsPerpendicularWaterLine > 0.2)
            {
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Error,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("ErrorJointWidthTooLargeID"), WidthJointsParallelWaterLine, WidthJointsPerpendicularWaterLine)
                    });
            }

            return validationErrors;
        }

        private IEnumerable<ValidationResult> SetAndValidateInwasParameters()
        {
            var validationErrors = new List<ValidationResult>();
            if (WithJointFilling)
            {
                // With joint filling, a D15 below 1E-10 (zero or negative) becomes the 0.005
                // default before the range checks of 0.0005 to 0.2.
                if (D15JointFilling < 1E-10)
                {
                    D15JointFilling = DefaultD15JointFilling;
                }

                if (D15JointFilling < 0.0005)
                {
                    validationErrors.Add(
                        new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text = String.Format(ResourceManager.GetResourceString("ErrorD15InwasMaterialToFine"))
                        });
                }

                if (D15JointFilling > 0.2)
                {
                    validationErrors.Add(
                        new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text = String.Format(ResourceManager.GetResourceString("ErrorD15InwasMaterialToCoarse"))
                        });
                }
            }
            else
            {
                // Warns when an ungrouted layer without joint filling, whose material is suitable
                // for safety assessment, is marked as having good block interaction.
                if (!IsGrouted() && CoverLayerMaterial != null
                    && CoverLayerType.GetCoverLayerTypeByCode(
                            CoverLayerMaterial.PrimaryID,
                            CoverLayerMaterial.SecondaryID,
                            CoverLayerMaterial.TertiaryID
                            ).IsCoverLayerSuitableForSafetyAssessment() && IsBlockInteractionGood == YesNoQuestionMark.Yes)
                {
                    validationErrors.Add(
                        new ValidationResult
                        {
                            MessageType = ValidationResultType.Warning,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text = String.Format(ResourceManager.GetResourceString("WarningNietIngewassenZettingKlemmingOnlogischID"))
                        });
                }
                // Without joint filling, a zero or negative D15 is replaced by 1E+30.
                if (D15JointFilling < 1E-10)
                {
                    D15JointFilling = 1E+30;
                }
            }
            return validationErrors;
        }

        private IEnumerable<ValidationResult> SetAndValidateParameterOmega()
        {
            var validationErrors = new List<ValidationResult>();

            if (CoverLayerMaterial == null)
            {
                return validationErrors;
            }
            var isPbaOverlaging = CoverLayerMaterial.IsPBAOverlaging();
            // Rebuilt from the raw input on each run, so for PBA-overlaging an input of 0.1 gives
            // 0.08 every time instead of shrinking further.
            RelativeOpenArea = isPbaOverlaging && !relativeOpenAreaInput.AlmostEquals(double.MinValue) ? 0.8 * relativeOpenAreaInput : RelativeOpenArea;

            if (IsGrouted())
            {
                if (!WidthJointsParallelWaterLine.AlmostEquals(double.MinValue) &&
                    !WidthJointsPerpendicularWaterLine.AlmostEquals(double.MinValue) && RelativeOpenArea.AlmostEquals(double.MinValue))
                {
                    // A grouted layer only derives omega when both widths are known and omega is
                    // missing. Nothing is reported in either case.
                    RelativeOpenArea = CalculateOmega();
                }

                return validationErrors;
            }
            // A given omega is kept. Only column materials are checked further: above 0.2 is an
            // error, and with at least one hole counted, a missing joint width is zeroed and
            // reported.
            if (!RelativeOpenArea.AlmostEquals(double.MinValue))
            {
                if (!CoverLayerMaterial.IsCoverLayerColumn())
                {
                    return validationErrors;
                }

                if (RelativeOpenArea > 0.2)
                {
                    validationErrors.Add(
                        new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text = String.Format(ResourceManager.GetResourceString("ErrorOpenOpperVlakteTeGroottID"), RelativeOpenArea)
                        });
                }

                if (!HolesPresent())
                {
                    return validationErrors;
                }

                if (Holes.Sum(s => s.GatAantal) <= 0)
                {
                    return validationErrors;
                }


                if (!WidthJointsParallelWaterLine.AlmostEquals(double.MinValue) &&
                    !WidthJointsPerpendicularWaterLine.AlmostEquals(double.MinValue))
                {
                    return validationErrors;
                }

                WidthJointsPerpendicularWaterLine = 0;
                WidthJointsParallelWaterLine = 0;
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Error,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = ResourceManager.GetResourceString("ErrorSpleetBreedteOntbreektID")
                    });
                return validationErrors;
            }

            // Omega was not given. For non-column materials it is derived from the widths when
            // both are known. Otherwise omega and both widths become 0, with an error unless
            // PrimaryID is 35 or the material is 25 with SecondaryID 1.
            if (!CoverLayerMaterial.IsCoverLayerColumn())
            {
                if (WidthJointsParallelWaterLine.AlmostEquals(double.MinValue) ||
                    WidthJointsPerpendicularWaterLine.AlmostEquals(double.MinValue))
                {
                    RelativeOpenArea = 0;
                    WidthJointsPerpendicularWaterLine = 0;
                    WidthJointsParallelWaterLine = 0;
                    if (CoverLayerMaterial.PrimaryID != 35
                        && (CoverLayerMaterial.PrimaryID != 25 || CoverLayerMaterial.SecondaryID != 1))
                    {
                        validationErrors.Add(
                            new ValidationResult
                            {
                                MessageType = ValidationResultType.Error,
                                Subject = LogSubject,
                                Tag = LogSubject,
                                Text =
                                    ResourceManager.GetResourceString(
                                        "ErrorSpleetBreedteOpenOpperVlakteOntbreektID")
                            });
                    }
                }
                else
                {
                    RelativeOpenArea = CalculateOmega();
                    validationErrors.Add(
                        new ValidationResult
                        {
                            MessageType = ValidationResultType.Information,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text = String.Format(ResourceManager.GetResourceString("DerivedOmegaValueIsSetID"), RelativeOpenArea)
                        });
                }
            }
            else
            {
                // Columns with omega missing only need handling when a width is missing too. Both
                // widths set from CalculateS leave omega at double.MinValue.
                if (WidthJointsParallelWaterLine.AlmostEquals(double.MinValue) || WidthJointsPerpendicularWaterLine.AlmostEquals(double.MinValue))
                {
                    RelativeOpenArea = 0;
                    WidthJointsPerpendicularWaterLine = 0;
                    WidthJointsParallelWaterLine = 0;
                    validationErrors.Add(
                        new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text =
                                ResourceManager.GetResourceString(
                                    "ErrorSpleetBreedteOpenOpperVlakteOntbreektID")
                        });
                }
            }

            return validationErrors;
        }

        private IEnumerable<ValidationResult> SetAndValidateParameterOpening()
        {
            var validationErrors = new List<ValidationResult>();

            var specificationOpening = new OneOrMoreZero();
            // Opening is derived when it is unset or zero; the one-element array lets the
            // OneOrMoreZero specification test a single value.
            if (Opening.AlmostEquals(double.MinValue) || new[] { Opening }.IfSatisfied(specificationOpening))
            {
                if (CoverLayerMaterial == null)
                {
                    Opening = double.MinValue;
                    validationErrors.Add(
                        new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text = String.Format(ResourceManager.GetResourceString("InvalidValueTopMaterialMissingIsSetID"), Opening)
                        });
                }
                else
                {
                    switch (CoverLayerMaterial.CharacteristicOpeningSizeType)
                    {
                        // Other opening size types set Opening to 0 without a message.
                        default:
                            Opening = 0;
                            break;

                        case CharacteristicOpeningSizeType.DefinedValue:
                            // The material's table value is divided by 1000 (20 gives 0.02). A
                            // missing table value gives 0.
                            Opening = CoverLayerMaterial.CharacteristicOpeningSizeMM.GetValueOrDefault() / 1000;
                            validationErrors.Add(
                                new ValidationResult
                                {
                                    MessageType = ValidationResultType.Information,
                                    Subject = LogSubject,
                                    Tag = LogSubject,
                                    Text = String.Format(ResourceManager.GetResourceString("DefaultOpeningValueFromTableIsSetID"), Opening)
                                });
                            break;

                        case CharacteristicOpeningSizeType.DefinedByJointWidth:
                            // Takes the larger joint width; for example, 0.004 and 0.006 give
                            // 0.006.
                            Opening = Math.Max(WidthJointsPerpendicularWaterLine, WidthJointsParallelWaterLine);
                            validationErrors.Add(
                                new ValidationResult
                                {
                                    MessageType = ValidationResultType.Information,
                                    Subject = LogSubject,
                                    Tag = LogSubject,
                                    Text = String.Format(ResourceManager.GetResourceString("DefaultOpeningValueMaxSsSlIsSetID"), Opening)
                                });
                            break;
                    }
                }
            }

            // Opening may not exceed the smaller block dimension; for example, blocks of 0.3 by
            // 0.2 with an opening of 0.25 give an error.
            var dimensie = Math.Min(BlockWidth, BlockLength);
            if (Opening > dimensie)
            {
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Error,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("ErrorKarakteristiekOpeningToLargeID"), Opening)
                    });
            }

            return validationErrors;
        }

        private IEnumerable<ValidationResult> SetAndValidateParameterD()
        {
            var validationErrors = new List<ValidationResult>();

            if (CoverLayerMaterial == null)
            {
                return validationErrors;
            }

            // Materials with code 35 skip the thickness range checks below.
            var pbaCoverLayerSpecification = new AnyOfSpecification<double>(35);
            var isPbaCoverLayer = pbaCoverLayerSpecification.IsSatisfiedBy(CoverLayerMaterial.Code());

            // A missing or zero thickness returns early with an error only for non-35 materials
            // suitable for safety assessment. For other materials the checks go on, so a marker
            // value still reaches the "too thin" error below.
            if (ThicknessCoverLayer.AlmostEquals(double.MinValue) || ThicknessCoverLayer.AlmostEquals(0))
            {
                if (!pbaCoverLayerSpecification.IsSatisfiedBy(CoverLayerMaterial.Code()) && CoverLayerMaterial.IsCoverLayerSuitableForSafetyAssessment())
                {
                    validationErrors.Add(
                        new ValidationResult
                        {
                            MessageType = ValidationResultType.Error,
                            Subject = LogSubject,
                            Tag = LogSubject,
                            Text = String.Format(ResourceManager.GetResourceString("ErrorTopLayerThicknessNotSetID"))
                        });
                    return validationErrors;
                }
            }

            var breuksteenOverlagingSpecification = new AnyOfSpecification<double>(25.1);
            // Thicker than 0.6 gives a warning, except for codes 35 and 25.1.
            if (!isPbaCoverLayer && ThicknessCoverLayer > 0.6 && !breuksteenOverlagingSpecification.IsSatisfiedBy(CoverLayerMaterial.Code()))
            {
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Warning,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("ErrorTopLayerTooThickID"), ThicknessCoverLayer)
                    });
            }

            // Thinner than 0.04 gives an error, for example 0.03.
            if (!isPbaCoverLayer && ThicknessCoverLayer < 0.04)
            {
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Error,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("ErrorTopLayerTooThinID"), ThicknessCoverLayer)
                    });
            }

            return validationErrors;
        }

        private IEnumerable<ValidationResult> SetAndValidateParameterRho()
        {
            var validationErrors = new List<ValidationResult>();

            // Only an unset density is filled in. A value that was given is left for the attribute
            // checks.
            if (!DensityBlock.AlmostEquals(double.MinValue))
            {
                return validationErrors;
            }

            if (CoverLayerMaterial != null)
            {
                // Uses the material's density, or 0 when the material has none.
                DensityBlock = CoverLayerMaterial.DensityBlock.GetValueOrDefault();
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Information,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("DefaultRhoValueIsSetID"), DensityBlock)
                    });
            }
            else
            {
                DensityBlock = double.MinValue;
                validationErrors.Add(
                    new ValidationResult
                    {
                        MessageType = ValidationResultType.Error,
                        Subject = LogSubject,
                        Tag = LogSubject,
                        Text = String.Format(ResourceManager.GetResourceString("InvalidValueTopMaterialMissingIsSetID"), DensityBlock)
                    });
            }

            return validationErrors;
        }

        #endregion Validation
    }
}
