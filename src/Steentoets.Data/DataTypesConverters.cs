/*
 * Maps short, case-insensitive text codes to enum values and back, and decides from subsoil lists
 * and numeric parameters whether particular layers are present. Most string-to-enum methods follow
 * one path: null or empty input returns a fallback value, then PrepareValueForConversion trims and
 * lowercases the text before a switch, so an unrecognised code yields a default value instead of
 * an exception. The enum-to-string methods mostly emit the same codes the parsers accept;
 * ConvertClayQualityTypeToString is the only converter here that throws for an unmapped value.
 * ConvertToCrossSectionType builds on ConvertToYesNoQuestionMarkHavendam, and both filter-layer
 * checks rely on the private GetNumberOfFilters count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steentoets.Infrastructure;
using Steentoets.Specification;

namespace Steentoets.Data
{
    /// <summary>
    /// Class for converting input strings to the right input types.
    /// </summary>
    public static class DataTypesConverters
    {
        /// <summary>
        /// Prepares the given <paramref name="value"/> for conversion.
        /// </summary>
        /// <param name="value">The value to prepare for conversion</param>
        /// <returns></returns>
        public static string PrepareValueForConversion(string value)
        {
            // A null value would throw here, so every caller checks string.IsNullOrEmpty first.
            // Whitespace-only input trims to "", which matches no case in any of the switches and
            // so reaches their default branch.
            return value.Trim().ToLower();
        }
        /// <summary>
        /// Converts given string to a <see cref="ExperienceSpacerTypes"/> value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ExperienceSpacerTypes ConvertToExperienceSpacerTypes(string value)
        {
            // The empty check must come before preparation, because PrepareValueForConversion
            // cannot take null. Example: " Goed " is trimmed and lowercased to "goed" and returns
            // Good, while "x" returns None.
            if (string.IsNullOrEmpty(value)) return ExperienceSpacerTypes.None;
            value = PrepareValueForConversion(value);
            switch (value)
            {
                // Every outcome accepts both a one-letter code and the full word, so "g" and
                // "goed" give the same result.
                case ("g"):
                case ("goed"):
                    return ExperienceSpacerTypes.Good;
                case ("t"):
                case ("twijfelachtig"):
                    return ExperienceSpacerTypes.Doubtful;
                case ("o"):
                case ("onvoldoende"):
                    return ExperienceSpacerTypes.Insufficient;
                default:
                    return ExperienceSpacerTypes.None;
            }
        }

        /// <summary>
        /// Converts given string to a <see cref="ExperienceTransitionStructureTypes"/> value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ExperienceTransitionStructureTypes ConvertToExperienceTransitionStructureTypes(string value)
        {
            // Same mapping as the spacer converter, plus "?" mapped to Unknown. This keeps an
            // explicit "?" apart from empty or unrecognised input, which both give None.
            if (string.IsNullOrEmpty(value)) return ExperienceTransitionStructureTypes.None;
            value = PrepareValueForConversion(value);
            switch (value)
            {
                case ("g"):
                case ("goed"):
                    return ExperienceTransitionStructureTypes.Good;
                case ("t"):
                case ("twijfelachtig"):
                    return ExperienceTransitionStructureTypes.Doubtful;
                case ("o"):
                case ("onvoldoende"):
                    return ExperienceTransitionStructureTypes.Insufficient;
                case ("?"):
                    return ExperienceTransitionStructureTypes.Unknown;
                default:
                    return ExperienceTransitionStructureTypes.None;
            }
        }

        /// <summary>
        /// Converts given string to a <see cref="DikeManagerJudgementTypes"/> value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DikeManagerJudgementTypes ConvertToDikeManagerJudgementTypes(string value)
        {
            // There is no "?" case here, so "?" falls through to None, just like any other
            // unrecognised text.
            if (string.IsNullOrEmpty(value)) return DikeManagerJudgementTypes.None;

            value = PrepareValueForConversion(value);
            switch (value)
            {
                case ("g"):
                case ("goed"):
                    return DikeManagerJudgementTypes.Good;
                case ("t"):
                case ("twijfelachtig"):
                    return DikeManagerJudgementTypes.Doubtful;
                case ("o"):
                case ("onvoldoende"):
                    return DikeManagerJudgementTypes.Insufficient;
                default:
                    return DikeManagerJudgementTypes.None;
            }
        }

        /// <summary>
        /// Converts given string to a <see cref="ExperienceRemainingTypes"/> value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ExperienceRemainingTypes ConvertToExperienceTypes(string value)
        {
            // Only the g/goed, o/onvoldoende and "?" codes are accepted. "t" or "twijfelachtig",
            // which the other experience converters accept, falls to None here.
            if (string.IsNullOrEmpty(value)) return ExperienceRemainingTypes.None;
            value = PrepareValueForConversion(value);
            switch (value)
            {
                case ("g"):
                case ("goed"):
                    return ExperienceRemainingTypes.Good;
                case ("o"):
                case ("onvoldoende"):
                    return ExperienceRemainingTypes.Insufficient;
                case ("?"):
                    return ExperienceRemainingTypes.Unknown;
                default:
                    return ExperienceRemainingTypes.None;
            }
        }

        /// <summary>
        /// Converts given string to a <see cref="YesNoQuestionMark"/> value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static YesNoQuestionMark ConvertStringToTypeYesNoQuestionMark(string value)
        {
            // The result starts as None and stays None unless one of the three branches matches.
            // Empty input and unrecognised text therefore both give None.
            YesNoQuestionMark result = YesNoQuestionMark.None;
            if (string.IsNullOrEmpty(value)) return result;
            value = PrepareValueForConversion(value);
            // Both language variants are accepted for Yes: "j", "ja", "y" and "yes". The No branch
            // accepts "n", "nee" and "no", and only a literal "?" gives QuestionMark.
            if (value.ToLower().Equals("j") ||
                value.ToLower().Equals("ja") ||
                value.ToLower().Equals("y") ||
                value.ToLower().Equals("yes"))
            {
                result = YesNoQuestionMark.Yes;
            }
            else if (value.ToLower().Equals("n") ||
                     value.ToLower().Equals("nee") ||
                     value.ToLower().Equals("no"))
            {
                result = YesNoQuestionMark.No;
            }
            else if (value.ToLower().Equals("?"))
            {
                result = YesNoQuestionMark.QuestionMark;
            }
            return result;
        }

        /// <summary>
        /// Converts given string to a <see cref="YesNoQuestionMark"/> value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static YesNoQuestionMark ConvertToYesNoQuestionMarkHavendam(string value)
        {
            // Unlike ConvertStringToTypeYesNoQuestionMark, this variant also takes "dam" and
            // "havendam" as Yes and has no QuestionMark outcome, so "?" returns None.
            // ConvertToCrossSectionType relies on it returning only Yes, No or None.
            if (string.IsNullOrEmpty(value)) return YesNoQuestionMark.None;

            value = PrepareValueForConversion(value);

            if (value.Equals("j") ||
                value.Equals("ja") ||
                value.Equals("dam") ||
                value.Equals("havendam") ||
                value.Equals("y") ||
                value.Equals("yes"))
                return YesNoQuestionMark.Yes;

            if (value.Equals("n") ||
                value.Equals("nee") ||
                value.Equals("no"))
                return YesNoQuestionMark.No;

            return YesNoQuestionMark.None;
        }

        /// <summary>
        /// Converts given string to a <see cref="TransitionStructureType"/> value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static TransitionStructureType ConvertToTransitionStructureType(string value)
        {
            // Exactly eight codes are recognised, a0, a1, a2, b0, b1, b2, c0 and c1. Any other
            // code, such as "c2", returns None.
            if (string.IsNullOrEmpty(value)) return TransitionStructureType.None;

            value = PrepareValueForConversion(value);

            switch (value)
            {
                case ("a0"):
                    return TransitionStructureType.a0;

                case ("a1"):
                    return TransitionStructureType.a1;

                case ("a2"):
                    return TransitionStructureType.a2;

                case ("b0"):
                    return TransitionStructureType.b0;

                case ("b1"):
                    return TransitionStructureType.b1;

                case ("b2"):
                    return TransitionStructureType.b2;

                case ("c0"):
                    return TransitionStructureType.c0;

                case ("c1"):
                    return TransitionStructureType.c1;

                default:
                    return TransitionStructureType.None;
            }
        }

        /// <summary>
        /// Converts given string to a <see cref="ConfigurationStructureType"/> value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ConfigurationStructureType ConvertToConfigurationStructureType(string value)
        {
            // The fallback here is Unknown rather than None. Empty text, "?" and any other
            // unrecognised code all map to Unknown.
            if (string.IsNullOrEmpty(value)) return ConfigurationStructureType.Unknown;
            value = PrepareValueForConversion(value);
            switch (value)
            {
                case ("kl"):
                    return ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT;
                case ("kk"):
                    return ConfigurationStructureType.PURE_CLAY;
                case ("zs"):
                    return ConfigurationStructureType.SAND_BETWEEN_CLAY_CORE_AND_REVETMENT;
                case ("gk"):
                    return ConfigurationStructureType.PURE_SAND;
                default:
                    return ConfigurationStructureType.Unknown;
            }
        }

        /// <summary>
        /// Converts the given <paramref name="value"/> to a string value.
        /// </summary>
        /// <param name="value"><see cref="ConfigurationStructureType"/> that needs to be converted.</param>
        /// <returns>String representation of <see cref="ConfigurationStructureType"/>.</returns>
        public static string ConvertConfigurationStructureTypeToString(ConfigurationStructureType value)
        {
            // This is the inverse of ConvertToConfigurationStructureType for the four recognised
            // codes, so for example PURE_CLAY gives "kk", which parses back to PURE_CLAY. Any
            // other value gives "?", which the parser turns into Unknown.
            switch (value)
            {
                case ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT:
                    return "kl";
                case ConfigurationStructureType.PURE_CLAY:
                    return "kk";
                case ConfigurationStructureType.SAND_BETWEEN_CLAY_CORE_AND_REVETMENT:
                    return "zs";
                case ConfigurationStructureType.PURE_SAND:
                    return "gk";
                default:
                    return "?";
            }
        }

        /// <summary>
        /// Converts given string to a <see cref="ClayQualityType"/> value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ClayQualityType ConvertToClayQualityType(string value)
        {
            // Empty and unrecognised input fall back to S, the same result as the explicit "s"
            // code. Only "?" yields UnKnown, so "x" and "s" cannot be told apart after parsing.
            if (string.IsNullOrEmpty(value)) return ClayQualityType.S;

            value = PrepareValueForConversion(value);

            switch (value)
            {
                case ("c1"):
                    return ClayQualityType.C1;

                case ("c2"):
                    return ClayQualityType.C2;

                case ("c3"):
                    return ClayQualityType.C3;

                case ("g"):
                case ("goed"):
                    return ClayQualityType.GOOD;
                case ("m"):
                case ("matig"):
                    return ClayQualityType.MODERATE;
                case ("w"):
                    return ClayQualityType.LITTLE_EROSION_RESISTANT;
                case ("s"):
                    return ClayQualityType.S;
                case ("?"):
                    return ClayQualityType.UnKnown;
                default:
                    return ClayQualityType.S;
            }
        }

        /// <summary>
        /// For each value ConvertToClayQualityType can return, this gives a code that parses back
        /// to the same value, for example MODERATE becomes "m" and then MODERATE again. None has no
        /// such round trip.
        /// </summary>
        public static string ConvertClayQualityTypeToString(ClayQualityType value)
        {
            switch (value)
            {
                case ClayQualityType.C1:
                    return "c1";

                case ClayQualityType.C2:
                    return "c2";

                case ClayQualityType.C3:
                    return "c3";

                case ClayQualityType.GOOD:
                    return "g";

                case ClayQualityType.MODERATE:
                    return "m";

                case ClayQualityType.LITTLE_EROSION_RESISTANT:
                    return "w";

                case ClayQualityType.S:
                    return "s";

                // None becomes "", which ConvertToClayQualityType reads back as S rather than
                // None.
                case ClayQualityType.None:
                    return "";

                case ClayQualityType.UnKnown:
                    return "?";

                default:
                    // Any enum value other than the nine listed cases raises
                    // System.Data.DataException, unlike the other converters here, which return a
                    // placeholder.
                    throw new System.Data.DataException("Unknown clay quality type.");
            }
        }

        /// <summary>
        /// Emits the same two-letter codes that ConvertSubSoilTypeToString(string) and
        /// ConvertToSubSoilTypes parse, so Clay becomes "kl" and converts back to Clay. Unknown
        /// becomes "?", which parses back to Unknown through the default branch.
        /// </summary>
        public static string ConvertSubSoilTypeToString(SubSoilType subSoilType)
        {
            switch (subSoilType)
            {
                case SubSoilType.Clay:
                    return "kl";
                case SubSoilType.Geotextiel:
                    return "ge";
                case SubSoilType.Gravel:
                    return "gr";
                case SubSoilType.MineStone:
                    return "my";
                case SubSoilType.BrickRubble:
                    return "pu";
                case SubSoilType.Slag:
                    return "sl";
                case SubSoilType.BrokenGravel:
                    return "st";
                case SubSoilType.Unknown:
                    return "?";
                case SubSoilType.BrickLayer:
                    return "vl";
                case SubSoilType.Sand:
                    return "za";
                case SubSoilType.SandAsphalt:
                    return "as";
                default:
                    // An unmapped value returns a sentence instead of a code. Parsed back, it
                    // matches no case and becomes Unknown.
                    return "Onbekende onderlaag type!";
            }
        }

        /// <summary>
        /// Converts the sub soil types to a string representation.
        /// </summary>
        /// <param name="subSoilTypes">List of subsoiltypes.</param>
        /// <returns>A string representing the list of subsoiltypes.</returns>
        public static string ConvertSubSoilTypesToString(List<SubSoilType> subSoilTypes)
        {
            // An empty list gives "". A null list fails on the Count access.
            if (subSoilTypes.Count == 0) return "";

            string value = "";

            foreach (SubSoilType subsoiltype in subSoilTypes)
            {
                // Each code is followed by a space, so [Clay, Gravel] builds "kl gr ". The final
                // Trim removes the trailing space, giving "kl gr", which ConvertToSubSoilTypes
                // splits back into the same two types.
                value = value + ConvertSubSoilTypeToString(subsoiltype) + ' ';
            }

            return value.Trim();
        }

        /// <summary>
        /// Maps scores to display words. Unknown and any unlisted value give "?", while NotSet
        /// gives an empty string.
        /// </summary>
        public static string ConvertScoreTypeToString(ScoreType scoretype)
        {
            switch (scoretype)
            {
                case ScoreType.Good:
                    return "goed";
                case ScoreType.Insufficient:
                    return "onvoldoende";
                case ScoreType.NotGood:
                    return "niet goed";
                case ScoreType.Advanced:
                    return "geavanceerd";
                case ScoreType.Doubtful:
                    return "twijfelachtig";
                case ScoreType.CheckZ2P:
                    return "check z2procent/2";
                case ScoreType.Calculate:
                    return "bereken";
                case ScoreType.Sufficient:
                    return "voldoende";
                case ScoreType.Nvt:
                    return "nvt";
                case ScoreType.GrasToets:
                    return "grastoets nodig";
                case ScoreType.Unknown:
                    return "?";
                case ScoreType.NotSet:
                    return "";
                default:
                    return "?";
            }
        }

        /// <summary>
        /// Converts given string to a <see cref="SubSoilType"/> value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static SubSoilType ConvertSubSoilTypeToString(string value)
        {
            // This string overload parses one code into a SubSoilType, the reverse of the enum
            // overload above. Unlike ConvertToSubSoilTypes, it trims the whole input first and
            // reads a single token, and it accepts "zand" as well as "za" for Sand.
            if (string.IsNullOrEmpty(value)) return SubSoilType.Unknown;
            value = PrepareValueForConversion(value);
            switch (value)
            {
                case ("kl"):
                    return SubSoilType.Clay;

                case ("ge"):
                    return SubSoilType.Geotextiel;

                case ("gr"):
                    return SubSoilType.Gravel;

                case ("my"):
                    return SubSoilType.MineStone;

                case ("pu"):
                    return SubSoilType.BrickRubble;

                case ("sl"):
                    return SubSoilType.Slag;

                case ("st"):
                    return SubSoilType.BrokenGravel;

                case ("vl"):
                    return SubSoilType.BrickLayer;

                case ("as"):
                    return SubSoilType.SandAsphalt;
                    
                case ("za"):
                case ("zand"):
                    return SubSoilType.Sand;
                    
                default:
                    return SubSoilType.Unknown;
            }
        }

        /// <summary>
        /// One through Ten map to 1 through 10. Unknown and any other value give -1, so callers can
        /// treat a negative result as "no type".
        /// </summary>
        public static int ConvertBlockRevetmentTypeToInteger(BlockRevetmentType blockRevetmentType)
        {
            switch (blockRevetmentType)
            {
                case BlockRevetmentType.One:
                    return 1;
                case BlockRevetmentType.Two:
                    return 2;
                case BlockRevetmentType.Three:
                    return 3;
                case BlockRevetmentType.Four:
                    return 4;
                case BlockRevetmentType.Five:
                    return 5;
                case BlockRevetmentType.Six:
                    return 6;
                case BlockRevetmentType.Seven:
                    return 7;
                case BlockRevetmentType.Eight:
                    return 8;
                case BlockRevetmentType.Nine:
                    return 9;
                case BlockRevetmentType.Ten:
                    return 10;
                case BlockRevetmentType.Unknown:
                    return -1;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Only NotGrouted and the two grouted variants have words. Any other value returns an
        /// empty string.
        /// </summary>
        public static string ConvertCastedTypeToString(GroutedType castedType)
        {
            switch (castedType)
            {
                case GroutedType.NotGrouted:
                    return "nee";
                case GroutedType.GroutedAsphalt:
                    return "gietasfalt";
                case GroutedType.GroutedConcrete:
                    return "beton";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Converts a string into a list with <see cref="SubSoilType"/>s.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>A list with SubSoiltypes.</returns>
        public static List<SubSoilType> ConvertToSubSoilTypes(string value)
        {
            // A null or empty string returns this empty list rather than null.
            var subsoillist = new List<SubSoilType>();
            if (string.IsNullOrEmpty(value)) return subsoillist;

            // Split() with no arguments splits on every whitespace character and keeps empty
            // entries. For example, "kl  gr" with two spaces gives the tokens "kl", "" and "gr".
            string[] subsoillayertypes = value.Split();

            foreach (string subsoiltype in subsoillayertypes)
            {
                // Tokens are lowercased but not trimmed, and every token adds exactly one entry.
                // The result therefore has as many items as there are tokens, and empty or
                // unrecognised tokens become Unknown: the "kl  gr" example gives [Clay, Unknown,
                // Gravel].
                switch (subsoiltype.ToLower())
                {
                    case ("kl"):
                        subsoillist.Add(SubSoilType.Clay);
                        break;

                    case ("ge"):
                        subsoillist.Add(SubSoilType.Geotextiel);
                        break;

                    case ("gr"):
                        subsoillist.Add(SubSoilType.Gravel);
                        break;

                    case ("my"):
                        subsoillist.Add(SubSoilType.MineStone);
                        break;

                    case ("pu"):
                        subsoillist.Add(SubSoilType.BrickRubble);
                        break;

                    case ("sl"):
                        subsoillist.Add(SubSoilType.Slag);
                        break;

                    case ("st"):
                        subsoillist.Add(SubSoilType.BrokenGravel);
                        break;

                    case ("vl"):
                        subsoillist.Add(SubSoilType.BrickLayer);
                        break;

                    case ("as"):
                        subsoillist.Add(SubSoilType.SandAsphalt);
                        break;

                    case ("za"):
                    case ("zand"):
                        subsoillist.Add(SubSoilType.Sand);
                        break;

                    default:
                        subsoillist.Add(SubSoilType.Unknown);
                        break;
                }
            }

            return subsoillist;
        }

        /// <summary>
        /// Determines if a geo-textiellaag is present, specific for the start situation of the de steentoets.
        /// </summary>
        /// <param name="subsoiltypes">List of subsoiltypes.</param>
        /// <param name="Tg_geo1_i">Tg parameter filter 1.</param>
        /// <param name="Q_geo1_i">Q parameter filter 1.</param>
        /// <param name="H_geo1_i">H parameter filter 1.</param>
        /// <returns>A boolean indicating if the situation applies.</returns>
        public static bool IsGeoFirstGeoTextilePresent(IEnumerable<SubSoilType> subsoiltypes, double Tg_geo1_i, double Q_geo1_i, double H_geo1_i)
        {
            // If any one of the three geotextile parameters holds a valid value, presence is
            // assumed without looking at the list. The layer order below decides only when all
            // three are invalid.
            if (!(InvalidValues.IsInvalidDoubleValue(Tg_geo1_i) && InvalidValues.IsInvalidDoubleValue(Q_geo1_i) &&
                InvalidValues.IsInvalidDoubleValue(H_geo1_i)))
            {
                return true;
            }

            List<SubSoilType> list = subsoiltypes.ToList();
            // With all parameters invalid, an empty list means no geotextile.
            if (!list.Any()) return false;

            var firstlayer = list.ElementAt(0);
            // These five granular types are the same ones GetNumberOfFilters counts as filters.
            var filterLayerTypes= new AnyOfSpecification<SubSoilType>(new[]
            {
                SubSoilType.MineStone, SubSoilType.Gravel, SubSoilType.BrickRubble, SubSoilType.Slag,
                SubSoilType.BrokenGravel
            });

            // A lone geotextile does not qualify here. The geotextile must be the first layer and
            // be directly followed by a granular filter type.
            if ((firstlayer == SubSoilType.Geotextiel) && (list.Count == 1))
            {
                return false;
            }

            // The lone-geotextile case is already handled above. This guard keeps ElementAt(1)
            // from failing on any other one-element list.
            if (list.Count <= 1) return false;
            SubSoilType secondLayer = list.ElementAt(1);
            // Example: [Geotextiel, Gravel, Clay] gives true, while [Gravel, Geotextiel] and
            // [Geotextiel, Clay] give false.
            return (firstlayer == SubSoilType.Geotextiel) && filterLayerTypes.IsSatisfiedBy(secondLayer);
        }

        /// <summary>
        /// Returns true whenever the list holds a geotextile, except when the only geotextile is
        /// first and directly followed by a granular filter type. That excepted case is the layer
        /// order IsGeoFirstGeoTextilePresent accepts from the list. Examples: [Geotextiel] gives
        /// true, [Geotextiel, Slag] gives false, and [Geotextiel, Slag, Geotextiel] gives true.
        /// </summary>
        public static bool IsGeoSecondGeoTextilePresent(IEnumerable<SubSoilType> underlayertypes)
        {
            List<SubSoilType> list = underlayertypes.ToList();
            if (!list.Any()) return false;
            var firstlayer = list.ElementAt(0);
            var filterLayerTypes= new AnyOfSpecification<SubSoilType>(new[]
            {
                SubSoilType.MineStone, SubSoilType.Gravel, SubSoilType.BrickRubble, SubSoilType.Slag,
                SubSoilType.BrokenGravel
            });
            // Without any geotextile in the list, none of the later rules can apply.
            if (!list.Contains(SubSoilType.Geotextiel)) return false;

            if ((firstlayer == SubSoilType.Geotextiel) && (list.Count == 1))
                return true;

            if (list.Count <= 1) return false;
            SubSoilType secondLayer = list.ElementAt(1);
            // A geotextile first with a non-filter layer directly after it, such as [Geotextiel,
            // Clay], counts as present.
            if ((firstlayer == SubSoilType.Geotextiel) && (!filterLayerTypes.IsSatisfiedBy(secondLayer))) return true;


            // A granular filter on top with a geotextile anywhere below it, such as [Gravel, Clay,
            // Geotextiel], counts as present.
            if (filterLayerTypes.IsSatisfiedBy(firstlayer) && list.Contains(SubSoilType.Geotextiel)) return true;
 
            // A geotextile at any position after the first counts as present, for example [Clay,
            // Geotextiel].
            if (list.Skip(1).Where(item => item == SubSoilType.Geotextiel).Any())
                return true;
            // This point is reached only when the sole geotextile is first and is directly
            // followed by a filter type.
            return false;
        }


        public static bool IsFilterLayer1Present(List<SubSoilType> underlayertypes, double B1_i, double D15f1_i,
            double D50f1_i, double Nf1_i)
        {
            // One or more granular filter entries in the list is enough. A null list counts as
            // zero here, so the parameter check below still runs.
            if (GetNumberOfFilters(underlayertypes) > 0)
            {
                return true;
            }

            // Otherwise, the layer is present if any of the four filter-1 parameters is valid.
            // Example: a list of [Clay] with only B1_i valid returns true, and false needs all
            // four parameters invalid.
            if (!(InvalidValues.IsInvalidDoubleValue(B1_i) && InvalidValues.IsInvalidDoubleValue(D15f1_i) &&
                  InvalidValues.IsInvalidDoubleValue(D50f1_i) && InvalidValues.IsInvalidDoubleValue(Nf1_i)))
            {
                return true;
            }

            return false;
        }

        public static bool IsFilterLayer2Present(List<SubSoilType> underlayertypes, double B2_i, double D15f2_i,
            double D50f2_i, double Nf2_i)
        {
            // Needs at least two filter entries, and repeats count separately, so [Gravel, Gravel]
            // is enough.
            if (GetNumberOfFilters(underlayertypes) > 1)
            {
                return true;
            }

            // As for filter 1, a single valid filter-2 parameter is enough to report the layer as
            // present.
            if (!(InvalidValues.IsInvalidDoubleValue(B2_i) && InvalidValues.IsInvalidDoubleValue(D15f2_i) &&
                  InvalidValues.IsInvalidDoubleValue(D50f2_i) && InvalidValues.IsInvalidDoubleValue(Nf2_i)))
            {
                return true;
            }

            return false;
        }

        public static bool IsClayLayerPresent(IEnumerable<SubSoilType> underlayertypes)
        {
            List<SubSoilType> list = underlayertypes.ToList();
            // True when Clay appears at any position. An empty list gives false.
            return list.Any() && list.Contains(SubSoilType.Clay);
        }

        public static bool IsSandLayerPresent(double D15Zand, double D50Zand, double D90Zand, ConfigurationStructureType dikebuildtype)
        {
            // The three configurations that include sand always report sand as present, whatever
            // the grain sizes are.
            switch (dikebuildtype)
            {
                case ConfigurationStructureType.PURE_SAND:
                case ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT:
                case ConfigurationStructureType.SAND_BETWEEN_CLAY_CORE_AND_REVETMENT:
                    return true;
                default:
                    // For PURE_CLAY, Unknown or any other configuration, one valid grain size
                    // among D15Zand, D50Zand and D90Zand is enough. Example: PURE_CLAY with only
                    // D50Zand valid returns true.
                    if ((!InvalidValues.IsInvalidDoubleValue(D15Zand)) || (!InvalidValues.IsInvalidDoubleValue(D50Zand)) || (!InvalidValues.IsInvalidDoubleValue(D90Zand)))
                    {
                        return true;
                    }
                    return false;
            }
        }

        public static bool IsBrickLayerPresent(IEnumerable<SubSoilType> underlayertypes)
        {
            List<SubSoilType> list = underlayertypes.ToList();
            // True when BrickLayer appears at any position. An empty list gives false.
            return list.Any() && list.Contains(SubSoilType.BrickLayer);
        }

        public static bool IsSandAsphaltLayerPresent(IEnumerable<SubSoilType> underlayertypes)
        {
            List<SubSoilType> list = underlayertypes.ToList();
            // True when SandAsphalt appears at any position. An empty list gives false.
            return list.Any() && list.Contains(SubSoilType.SandAsphalt);
        }

        /// <summary>
        /// Converts a string into a <see cref="CrossSectionType"/>.
        /// </summary>
        /// <param name="value">String which needs to be converted.</param>
        /// <returns>A <see cref="CrossSectionType"/>.</returns>
        public static CrossSectionType ConvertToCrossSectionType(string value)
        {
            if (string.IsNullOrEmpty(value)) return CrossSectionType.Unknown;
            value =PrepareValueForConversion(value);
            // The cross-section is read as a yes/no answer. "n", "nee" and "no" mean Dike, the six
            // Yes codes, including "dam" and "havendam", mean Breakwater, and anything else means
            // Unknown.
            YesNoQuestionMark dijkOfHavendam = ConvertToYesNoQuestionMarkHavendam(value);
            switch (dijkOfHavendam)
            {
                case YesNoQuestionMark.No:
                    return CrossSectionType.Dike;

                case YesNoQuestionMark.None:
                    return CrossSectionType.Unknown;
            }
            // This is reached only for Yes, because ConvertToYesNoQuestionMarkHavendam never
            // returns QuestionMark.
            return CrossSectionType.Breakwater;
        }

        /// <summary>
        /// Converts CrossSectionType into a string.
        /// </summary>
        /// <param name="crossSectionType">CrossSectionType which needs to be converted.</param>
        /// <returns>A string (dijk, havendam or onbekend).</returns>
        public static string ConvertCrossSectionTypeToString(CrossSectionType crossSectionType)
        {
            // "havendam" parses back to Breakwater through ConvertToCrossSectionType. Unknown and
            // any unlisted value give "onbekend".
            switch (crossSectionType)
            {
                case CrossSectionType.Dike:
                    return "dijk";
                case CrossSectionType.Breakwater:
                    return "havendam";
                case CrossSectionType.Unknown:
                    return "onbekend";
                default:
                    return "onbekend";
            }
        }

        private static int GetNumberOfFilters(IEnumerable<SubSoilType> underlayertypes)
        {
            // A null list counts as zero filters, which lets the filter-layer checks fall back to
            // their parameter tests.
            if (underlayertypes == null) return 0;
            // Counts occurrences rather than distinct types of the five granular filter types. For
            // example, [Gravel, Clay, Slag] gives 2, which is enough for IsFilterLayer2Present.
            return underlayertypes.Where(
                ul =>
                    ((ul == SubSoilType.BrokenGravel) || (ul == SubSoilType.MineStone) || (ul == SubSoilType.Slag) ||
                     (ul == SubSoilType.BrickRubble) || (ul == SubSoilType.Gravel))).Count();
        }
    }
}
