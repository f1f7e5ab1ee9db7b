/*
 * Validates imported dike build-up and sub-layer input and writes the corrected results into an
 * ImportValidationData. Both methods first copy the raw value into the result. They then stop
 * early when BlockRevetmentType is Unknown, so that property must be set before either is called.
 * ValidateConfigurationStructureType infers a build type when none was given and checks OTHERSAND
 * input against the clay data. ValidateSubSoilTypes inserts Geotextiel, filter and clay layers
 * whose parameters were filled in but whose types are missing. Each correction adds a warning, and
 * each conflict an error, to the shared ImportMessageData.
 */
using System;
using System.Linq;
using Steentoets.Specification;

namespace Steentoets.Data
{
    public static class ImportValidation
    {
        /// <summary>
        /// The checks run in sequence rather than as one else-chain, so several can apply to one
        /// input. Only the clay-conflict and clay-width cases return early.
        /// </summary>
        public static void ValidateConfigurationStructureType(ImportDikeBuildTypeData data, ImportValidationData validateddata)
        {
            // Copied first so that the raw value is kept even when the early return below skips
            // all inference.
            validateddata.DikebuildType = data.dijkopbouw;

            if (validateddata.BlockRevetmentType == BlockRevetmentType.Unknown)
            {
                return;
            }

            var undertypes = data.UnderLayerTypes.ToList();
            // With no build type given, a valid positive Bklei implies a clay layer. For example,
            // Bklei 0.5 gives CLAY_BETWEEN_SAND_CORE_AND_REVETMENT, with a warning unless
            // SandAsphalt is listed. Clay listed without a width is an error; otherwise the dike
            // counts as PURE_SAND.
            if (data.dijkopbouw == ConfigurationStructureType.Unknown)
            {
                if (!InvalidValues.IsInvalidOrLessEqualZero(data.Bklei))
                {
                    validateddata.DikebuildType = ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT;
                    if (!undertypes.Contains(SubSoilType.SandAsphalt))
                    {
                        validateddata.ImportMessageData.AddMessage(new Message("WarningMetKleilaagID",MessageTypes.Warning));
                    }
                }
                else if (undertypes.Contains(SubSoilType.Clay))
                {
                    validateddata.ImportMessageData.AddMessage(new Message("ErrorDijkopbouwKleilaagdikteOntbreektID",MessageTypes.Error));
                    validateddata.DikebuildType = ConfigurationStructureType.Unknown;
                }
                else
                {
                    validateddata.DikebuildType = ConfigurationStructureType.PURE_SAND;
                }
            }

            // SandAsphalt without Clay under OTHERSAND switches to the clay-between case without a
            // message. The later checks still test data.dijkopbouw, not this result, so they still
            // run.
            if (data.dijkopbouw == ConfigurationStructureType.OTHERSAND && !undertypes.Contains(SubSoilType.Clay) && undertypes.Contains(SubSoilType.SandAsphalt))
            {
                validateddata.DikebuildType = ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT;
            }

            // Listing Clay contradicts OTHERSAND. The error ends validation here, so the
            // clay-property check below is not reached.
            if (data.dijkopbouw == ConfigurationStructureType.OTHERSAND && undertypes.Contains(SubSoilType.Clay))
            {
                validateddata.ImportMessageData.AddMessage(new Message("ErrorKleiStrijdigDijkopbouwID",MessageTypes.Error));
                return;
            }

            // A valid positive clay width without SandAsphalt also switches to the clay-between
            // case with a warning. Returning here skips the clay-property check.
            if (data.dijkopbouw == ConfigurationStructureType.OTHERSAND && !InvalidValues.IsInvalidOrLessEqualZero(data.Bklei) && !undertypes.Contains(SubSoilType.SandAsphalt))
            {
                validateddata.DikebuildType = ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT;

                validateddata.ImportMessageData.AddMessage(new Message("WarningMetKleilaagID",MessageTypes.Warning));
                return;
            }

            // Any remaining OTHERSAND input must leave D50klei and D90klei invalid and
            // Kleikwaliteit_ti at S. Any other value is reported as conflicting clay input.
            if (data.dijkopbouw == ConfigurationStructureType.OTHERSAND)
            {
                if (!InvalidValues.IsInvalidDoubleValue(data.D50klei) 
                    || !InvalidValues.IsInvalidDoubleValue(data.D90klei) 
                    || data.Kleikwaliteit_ti != ClayQualityType.S)
                {
                    validateddata.ImportMessageData.AddMessage(new Message("ErrorStrijdigInvoerKleiID",MessageTypes.Error));
                }
            }
        }

        /// <summary>
        /// Works on a new list made by ToList and stores that list in UnderlayerTypes, so the input
        /// sequence is not modified. The filter and first Geotextiel checks insert at the front,
        /// while the second Geotextiel and Clay checks append at the end.
        /// </summary>
        public static void ValidateSubSoilTypes(ImportUnderLayerTypesData data, ImportValidationData validateddata)
        {
            var undertypes = data.UnderLayerTypes.ToList();
            validateddata.UnderlayerTypes = undertypes;

            if (validateddata.BlockRevetmentType == BlockRevetmentType.Unknown)
            {
                return;
            }

            // Any one of these granular types counts as an existing filter layer.
            AnyOfSpecification<SubSoilType> granularFilterSpecification = new AnyOfSpecification<SubSoilType>(new[]
                                                                                        {
                                                                                            SubSoilType.MineStone,
                                                                                            SubSoilType.Gravel,
                                                                                            SubSoilType.BrickRubble,
                                                                                            SubSoilType.Slag,
                                                                                            SubSoilType.BrokenGravel
                                                                                        });
            // Any valid positive filter parameter, with no granular type listed, inserts
            // BrokenGravel as the top layer.
            if (!InvalidValues.IsInvalidOrLessEqualZero(data.B1_i) ||
                !InvalidValues.IsInvalidOrLessEqualZero(data.D15f1_i) ||
                !InvalidValues.IsInvalidOrLessEqualZero(data.D50f1_i) ||
                !InvalidValues.IsInvalidOrLessEqualZero(data.Nf1_i))
            {
                if (!granularFilterSpecification.IsSatisfiedByList(undertypes))
                {
                    validateddata.ImportMessageData.AddMessage(new Message("WarningFilterIngevoegdID",MessageTypes.Warning));
                    undertypes.Insert(0, SubSoilType.BrokenGravel);
                    validateddata.UnderlayerTypes = undertypes;
                }
            }

            // Any valid positive first geo parameter inserts Geotextiel at the front if it is
            // absent. This runs after the filter insert, so an empty list with both kinds of
            // parameters becomes Geotextiel, BrokenGravel.
            if (!InvalidValues.IsInvalidOrLessEqualZero(data.Tg_geo1_i)
                || !InvalidValues.IsInvalidOrLessEqualZero(data.Q_geo1_i)
                || !InvalidValues.IsInvalidOrLessEqualZero(data.H_geo1_i))
            {
                if (!undertypes.Contains(SubSoilType.Geotextiel))
                {
                    validateddata.ImportMessageData.AddMessage(new Message("WarningGeotextiel1IngevoegdID", MessageTypes.Warning));
                    undertypes.Insert(0, SubSoilType.Geotextiel);
                    validateddata.UnderlayerTypes = undertypes;
                }
            }

            if (!InvalidValues.IsInvalidOrLessEqualZero(data.Tg_geo2_i)
                || !InvalidValues.IsInvalidOrLessEqualZero(data.Q_geo2_i)
                || !InvalidValues.IsInvalidOrLessEqualZero(data.H_geo2_i)
                || !InvalidValues.IsInvalidOrLessEqualZero(data.O90_geo2_i))
            {
                // This test reads the original input list rather than undertypes, so a Geotextiel
                // inserted by the previous check does not count here. When the last layer is Clay,
                // the new Geotextiel goes just above it: Sand, Clay becomes Sand, Geotextiel,
                // Clay.
                if (!data.UnderLayerTypes.ToList().Contains(SubSoilType.Geotextiel))
                {
                    if (undertypes.LastOrDefault() == SubSoilType.Clay)
                    {
                        undertypes.RemoveAt(undertypes.Count - 1);
                        undertypes.Add(SubSoilType.Geotextiel);
                        undertypes.Add(SubSoilType.Clay);
                        validateddata.UnderlayerTypes = undertypes;
                    }
                    else
                    {
                        undertypes.Add(SubSoilType.Geotextiel);
                        validateddata.UnderlayerTypes = undertypes;
                    }
                    validateddata.ImportMessageData.AddMessage(new Message("WarningGeotextiel2IngevoegdID",MessageTypes.Warning));
                }
            }

            // Clay is appended when the build type calls for clay but the original input lists
            // neither Clay nor SandAsphalt.
            if (!data.UnderLayerTypes.Contains(SubSoilType.Clay)
                && !data.UnderLayerTypes.Contains(SubSoilType.SandAsphalt))
            {
                if (data.DikebuildType == ConfigurationStructureType.PURE_CLAY
                    || data.DikebuildType == ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT)
                {
                    undertypes.Add(SubSoilType.Clay);
                    validateddata.ImportMessageData.AddMessage(new Message("WarningMetKleilaagID",MessageTypes.Warning));
                    validateddata.UnderlayerTypes = undertypes;
                }
            }
            // Both sand-asphalt warnings fire only when the top layer type passes
            // IsCoverLayerSuitableForSafetyAssessment, and they test the completed list.
            if (undertypes.Contains(SubSoilType.SandAsphalt) && data.Toplayertype.IsCoverLayerSuitableForSafetyAssessment())
            {
                validateddata.ImportMessageData.AddMessage(new Message("WarningZandAsfaltOuderDan30JaarID",MessageTypes.Warning));
            }

            if (undertypes.Contains(SubSoilType.SandAsphalt))
            {
                if (data.BKlei.Equals(InvalidValues.CInvalid)
                    && data.Toplayertype.IsCoverLayerSuitableForSafetyAssessment())
                {
                    validateddata.ImportMessageData.AddMessage(new Message("WarningLaagDikteZandAsfaltBijKleiInvullenID",MessageTypes.Warning));
                }
            }

            // A missing PBA thickness or D15_PBA is detected by exact equality with CInvalid, and
            // it is an error only for a PBA layout.
            if (data.D_PBA_ti.Equals(InvalidValues.CInvalid) && data.Toplayertype.RevetmentLayout == RevetmentLayoutType.PBA)
            {
                validateddata.ImportMessageData.AddMessage(new Message("LayerTicknessPBAMissingId", MessageTypes.Error));
            }

            if (data.D15_PBA.Equals(InvalidValues.CInvalid) && data.Toplayertype.RevetmentLayout == RevetmentLayoutType.PBA)
            {
                validateddata.ImportMessageData.AddMessage(new Message("D15PBAMissingId", MessageTypes.Error));
            }

            // A list still empty after all insertions is replaced by a single Unknown entry, so
            // UnderlayerTypes is not left empty once this point is reached.
            if (undertypes.Any())
            {
                return;
            }

            undertypes.Add(SubSoilType.Unknown);
            validateddata.UnderlayerTypes = undertypes;
        }
    }
}
