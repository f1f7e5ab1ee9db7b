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
    /// Class for cover layer features
    /// </summary>
    public class CoverLayerFeatures : ILogSubject
    {
        /// <summary>
        /// The logging delegate and subject are excluded from serialization.
        /// </summary>
        [NonSerialized]
        private Action<LogMessage> logAppender;

        [NonSerialized]
        private object logSubject;

        /// <summary>
        /// Initializes a new instance of the <see cref="CoverLayerFeatures"/> class.
        /// </summary>
        public CoverLayerFeatures()
        {
            ktopvoeg = new KTopVoeg();
            ktopvoegdata = new KTopVoeg.KTopVoegData();
        }

        /// <summary>
        /// This is the cover layer thickness read by CalculateKtopGat. CalculateKTopGat sets it to
        /// Di or Dto before each hole calculation.
        /// </summary>
        internal double D { get; set; }

        private KTopVoeg ktopvoeg { get; }

        private KTopVoeg.KTopVoegData ktopvoegdata { get; }

        private RevetmentSegment ActiveSegment { get; set; }

        /// <summary>
        /// Sets the safety factors.
        /// </summary>
        public SafetyFactors SafetyFactors { private get; set; }

        /// <inheritdoc />
        public Action<LogMessage> LogAppender
        {
            protected get
            {
                return logAppender;
            }
            set
            {
                logAppender = value;
            }
        }

        /// <inheritdoc />
        public object LogSubject
        {
            get
            {
                // An explicitly set subject takes precedence. Otherwise messages point at the
                // segment being calculated, or at this object before any calculation.
                if (logSubject == null)
                {
                    return ActiveSegment ?? (object)this;
                }
                return logSubject;
            }
            set
            {
                logSubject = value;
            }
        }

        /// <summary>
        /// Method to calculate cover layer features from a revetment segment and segment result as input,
        /// all calculated cover layer features are stored in the revetment segment as output.
        /// </summary>
        /// <param name="segment">Revetment segment (input)</param>
        /// <param name="result">RevetmentSegmentResult (input)</param>
        public void Calculate(RevetmentSegment segment, RevetmentSegmentResult result)
        {
            if (segment == null)
            {
                throw new ArgumentNullException(nameof(segment));
            }

            ActiveSegment = segment;

            // Both are taken from the segment on every call, overwriting anything assigned before.
            // CreateTopLayerFeaturesData needs SafetyFactors to be set.
            SafetyFactors = ActiveSegment.GetSafetyFactors();
            LogAppender = ActiveSegment.LogAppender;

            var data = CreateTopLayerFeaturesData(segment, result);

            if (result.IsGrouted())
            {
                //some material types will never be grouted, leave them out
                bool isNeverGrouted = new AnyOfSpecification<double>(11, 11.1, 11.2, 11.4, 28.1, 28.2).IsSatisfiedBy(segment.GetCoverLayer().CoverLayerData.CoverLayerMaterial.Code2IDs());
                // Grouting treats unfilled joints as filled and uses the ordinary filling porosity
                // as the inflow porosity.
                if (!data.IsIngewassen && !isNeverGrouted)
                {
                    data.IsIngewassen = true;
                    data.NInwasInstroom = data.NInwas;
                }

                // Only the default d15 is replaced, and a user-supplied value is kept.
                if (data.DefaultD15InwasUsed)
                {
                    data.D15Inwas = 0.007;
                }

                // Only Ss is tested, but both widths are replaced, so a nonzero Sl given alongside
                // a zero Ss gives way to the default width.
                if (data.Ss < 1e-10)
                {
                    // Both widths get the same default, derived from the block size and the
                    // open-area percentage for the top layer code.
                    data.Ss = DefineDefaultJointGrouted(result, segment);
                    data.Sl = DefineDefaultJointGrouted(result, segment);

                    data.Ss = SafetyFactors.Apply(data.Ss, SafetyFactorParameterTypes.CoverLayerJointWidth, segment.GetAnalysisType());
                    data.Sl = SafetyFactors.Apply(data.Sl, SafetyFactorParameterTypes.CoverLayerJointWidth, segment.GetAnalysisType());

                    // A set flag makes Calculate skip CalculateKTopStoot and CalculateKTopLangs,
                    // leaving both at 1e30.
                    if (data.Ss < 1e-10)
                    {
                        data.foutenAanwezig = true;
                    }
                }
            }

            // This must run after the grouting adjustments above. Ai and Bi read D15Inwas, NInwas
            // and IsIngewassen, and each hole's Aro reads Ss and Sl, so running this earlier would
            // compute them from the ungrouted inputs.
            InitializeTopLayerFeatures(data);

            // Type Seven is not in the set checked below, so this fixed 1.0 is what
            // SynchronizeData stores as LeakageLength, while all permeabilities stay at their 1e30
            // start values.
            if (ActiveSegment.BlockRevetmentType == BlockRevetmentType.Seven)
            {
                data.Labda = 1.0;
            }

            // Only types Three, Six and Eleven get permeabilities and seepage lengths computed.
            // Every other type still gets its filter Af, Bf and kf from InitializeTopLayerFeatures
            // written back, with the cover layer values left at their start values.
            if (!new AnyOfSpecification<BlockRevetmentType>(BlockRevetmentType.Three, BlockRevetmentType.Six, BlockRevetmentType.Eleven).IsSatisfiedBy(ActiveSegment.BlockRevetmentType))
            {
                SynchronizeData(data, segment);
                return;
            }

            // Type Eleven takes its permeability from CalculateKTopPBA inside CalculateLekLengtes,
            // so its joint values are not used and stay 1e30.
            if (!data.foutenAanwezig && ActiveSegment.BlockRevetmentType != BlockRevetmentType.Eleven)
            {
                CalculateKTopStoot(data);
                CalculateKTopLangs(data);
            }

            CalculateLekLengtes(data);

            SynchronizeData(data, segment);
        }

        /// <summary>
        /// Get default joint width for grouted revetments
        /// </summary>
        /// <param name="result">RevetmentSegmentResult</param>
        /// <param name="segment">Revetment segment</param>
        /// <returns>S in m</returns>
        public static double? GetDefaultJointGrouted(RevetmentSegmentResult result, RevetmentSegment segment)
        {
            var openAreaPercentage = 0.0;

            // The key is the top layer code with the tertiary part removed, times ten. For
            // example, code 27.35 with TertiaryID 5 gives (27.35 - 0.05) * 10 = 273, which maps to
            // 11%. Convert.ToInt32 rounds to the nearest integer, so a product such as 272.9999999
            // from floating-point error still lands on 273. Codes not listed keep 0%.
            switch (Convert.ToInt32((segment.GetTopLayerCode() - segment.GetTopLayerMaterial().TertiaryID / 100.0) * 10.0))
            {
                case 116:
                case 117:
                    openAreaPercentage = 7;
                    break;
                case 270:
                case 271:
                case 274:
                case 275:
                case 279:
                case 370:
                    openAreaPercentage = 10;
                    break;
                case 277:
                    openAreaPercentage = 9;
                    break;
                case 276:
                case 278:
                    openAreaPercentage = 8;
                    break;
                case 273:
                case 371:
                    openAreaPercentage = 11;
                    break;
                case 260:
                case 261:
                case 272:
                case 280:
                case 281:
                case 282:
                case 283:
                case 284:
                case 285:
                case 286:
                    openAreaPercentage = 12;
                    break;
            }

            double B = result.BlockWidth;
            double L = result.BlockLength;

            // openAreaPercentage is a double, so 11 / 100 gives 0.11 rather than integer 0.
            double S = BlockRevetmentFunctions.CalculateS(B, L, openAreaPercentage / 100);

            // A width at or near zero returns null, which DefineDefaultJointGrouted turns into
            // 1e-10.
            if (S < 1e-10)
            {
                return null;
            }
            return S;
        }

        /// <summary>
        /// Calculate gap (gat) permeability coefficient using the specified data
        /// </summary>
        /// <param name="data">All data necessary to perform the calculation</param>
        /// <returns>Holes with calculated gap permeability coefficients (gat hydraulische geleidingsfactor)</returns>
        public IEnumerable<Hole> CalculateKTopGat(CoverLayerFeaturesData data)
        {
            foreach (var hole in data.Holes)
            {
                // GetKtopGat and CalculateKtopGat read the hole's count, size and Aro from data.
                // After the loop, data still holds the last hole's values.
                data.GatAantal = hole.GatAantal;
                data.GatGrootte = hole.GatGrootte;
                data.Aro = hole.Aro;
                // GetKtopGat takes the thickness from the instance field D rather than from data,
                // so D must be set to Di or Dto immediately before each call.
                D = data.Di;
                hole.KTopGat = GetKtopGat(data);
                D = data.Dto;
                hole.KTopGatTo = GetKtopGat(data);
            }
            return data.Holes;
        }

        /// <summary>
        /// Calculate joint permeability coefficient between parallel joint widths using the specified data
        /// </summary>
        /// <param name="data">All data necessary to perform the calculation</param>
        public void CalculateKTopLangs(CoverLayerFeaturesData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            var ktvdata = new KTopVoeg.KTopVoegData
            {
                Ai = data.Ai,
                Bi = data.Bi,
                AgTg = data.AgTg,
                BgTg = data.BgTg,
                AfTop = data.AfTop1,
                BfTop = data.BfTop1,
                S = BlockRevetmentFunctions.CalculateSLangsVoeg(data.Sl),
                Aro = BlockRevetmentFunctions.CalculateAroLangsVoeg(data.Sl, data.BBlok),
                D15 = data.d15f1,
                NInwasInstroom = data.NInwasInstroom,
                NInstroom = data.NInstroom
            };
            // The same input object serves both thicknesses, and only D changes between the calls.
            // Parallel joints use Sl with the block width.
            ktvdata.D = data.Di;
            data.KTopLangs = ktopvoeg.CalculateKTopLangs(ktvdata);

            ktvdata.D = data.Dto;
            data.KTopLangsTo = ktopvoeg.CalculateKTopLangs(ktvdata);
        }

        /// <summary>
        /// Calculate joint permeability coefficient between joint widths perpendicular to the revetment under an angle of 45° using the specified data
        /// </summary>
        /// <param name="data">All data necessary to perform the calculation</param>
        public void CalculateKTopStoot(CoverLayerFeaturesData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            var ktvdata = new KTopVoeg.KTopVoegData
            {
                Ai = data.Ai,
                Bi = data.Bi,
                AgTg = data.AgTg,
                BgTg = data.BgTg,
                AfTop = data.AfTop1,
                BfTop = data.BfTop1,
                S = BlockRevetmentFunctions.CalculateSStootVoeg(data.Ss),
                Aro = BlockRevetmentFunctions.CalculateAroStootVoeg(data.Ss, data.LBlok),
                D15 = data.d15f1,
                NInwasInstroom = data.NInwasInstroom,
                NInstroom = data.NInstroom
            };
            // The same input object serves both thicknesses, and only D changes between the calls.
            // Perpendicular joints use Ss with the block length.
            ktvdata.D = data.Di;
            data.KTopStoot = ktopvoeg.CalculateKTopStoot(ktvdata);

            ktvdata.D = data.Dto;
            data.KTopStootTo = ktopvoeg.CalculateKTopStoot(ktvdata);
        }

        /// <summary>
        /// Calculate seepage length using the specified data
        /// </summary>
        /// <param name="data">All data necessary to perform the calculation</param>
        public void CalculateLekLengtes(CoverLayerFeaturesData data)
        {
            // Hole permeabilities must be computed first, because CalculateKTop and
            // CalculateKTopTo sum them.
            data.Holes = CalculateKTopGat(data);
            if (data.blockRevetmentType == BlockRevetmentType.Eleven)
            {
                // One permeability serves both thicknesses, because CalculateKTopPBA does not
                // depend on Di or Dto.
                double ktoppba = CalculateKTopPBA(data);
                data.KTop = ktoppba;
                data.KTopTo = ktoppba;
                data.Labda = CalculateLekLengte(data);
                // Di is overwritten with Dto and left that way after the return.
                data.Di = data.Dto;
                data.LabdaTo = CalculateLekLengte(data);
                return;
            }
            data.KTop = CalculateKTop(data);
            double temp = data.KTop;
            data.Labda = CalculateLekLengte(data);

            data.KTopTo = CalculateKTopTo(data);
            data.Di = data.Dto;
            // CalculateLekLengte reads KTop and Di, so both are switched to the thicker-layer
            // values for the second seepage length. KTop is restored afterwards but Di is not, so
            // data.Di holds Dto when this method returns.
            data.KTop = data.KTopTo;
            data.LabdaTo = CalculateLekLengte(data);
            data.KTop = temp;
        }

        /// <summary>
        /// Calculate seepage length for a block revetment using the specified data
        /// </summary>
        /// <param name="data">All data necessary to perform the calculation</param>
        /// <returns>Calculated seepage length</returns>
        public double CalculateLekLengte(CoverLayerFeaturesData data)
        {
            double labda = 1e+30;

            var verkalitCoverLayerTypes = new AnyOfSpecification<double>(11.6, 11.7);

            // With KTop at zero the seepage length stays at 1e30.
            if (Math.Abs(data.KTop) > 0)
            {
                // labda = sqrt(Di * (b1 * kf1 + b2 * kf2) / KTop). With Di = 0.2, b1 = 0.1, kf1 =
                // 0.01, no second layer and KTop = 0.01, this gives sqrt(0.02) ≈ 0.141, above the
                // minimum of 0.5 * Di = 0.1.
                labda = Math.Sqrt(data.Di * (data.b1 * data.kf1 + data.b2 * data.kf2) / data.KTop);
                // Types 11.6 and 11.7 are exempt from the lower limit below.
                if (verkalitCoverLayerTypes.IsSatisfiedBy(data.TopLayerId))
                {
                    return labda;
                }

                // The seepage length is raised to at least half the thickness, with an info
                // message. With KTop at 1e30, as left by skipped joint calculations, the numbers
                // above give about 1.4e-17, which is raised to 0.1.
                if (0.5 * data.Di > labda)
                {
                    LogAppender.LogInfo(LogSubject, ResourceManager.GetResourceString("InfoMininumSeepageLengthId"));

                    labda = 0.5 * data.Di;
                }
            }
            return labda;
        }

        /// <summary>
        /// Calculate permeably coefficient using the specified data
        /// </summary>
        /// <param name="data">All data necessary to perform the calculation</param>
        /// <returns>Calculated permeable coefficient</returns>
        public double CalculateKTop(CoverLayerFeaturesData data)
        {
            // A hole whose KTopGat is 1e30 (grouted segment, or zero Aro or nf1) makes the sum at
            // least that large, while a zero-size hole adds nothing.
            return data.KTopStoot + data.KTopLangs + data.Holes.Sum(s => s.GatAantal * s.KTopGat);
        }

        /// <summary>
        /// Calculate permeably coefficient, using thicker topsoil layer, using the specified data
        /// </summary>
        /// <param name="data">All data necessary to perform the calculation</param>
        /// <returns>Calculated permeable coefficient with increased cover layer thickness</returns>
        public double CalculateKTopTo(CoverLayerFeaturesData data)
        {
            return data.KTopStootTo + data.KTopLangsTo + data.Holes.Sum(s => s.GatAantal * s.KTopGatTo);
        }

        /// <summary>
        /// Calculate permeable coefficient for block revetment with grouted joints using the specified data
        /// </summary>
        /// <param name="data">All data necessary to perform the calculation</param>
        /// <returns>Calculated permeable coefficient for block revetment with grouted joints</returns>
        public double CalculateKTopPBA(CoverLayerFeaturesData data)
        {
            // D15PBA is scaled by 0.001 before use, so 8 becomes 0.008. The porosity is fixed at
            // 0.50 for both coefficients.
            var dbetonm = data.D15PBA * 0.001;
            var af = BlockRevetmentFunctions.CalculateAf(dbetonm, 0.50);
            var bf = BlockRevetmentFunctions.CalculateBf(dbetonm, 0.50);
            return BlockRevetmentFunctions.CalculateKVoeg(af, bf);
        }

        /// <summary>
        /// Initialize cover layer features
        /// </summary>
        /// <param name="data">Data class holding cover layer parameters</param>
        public void InitializeTopLayerFeatures(CoverLayerFeaturesData data)
        {
            data.Ai = BlockRevetmentFunctions.CalculateAi(data.D15Inwas, data.NInwas, data.IsIngewassen);
            data.Bi = BlockRevetmentFunctions.CalculateBi(data.D15Inwas, data.NInwas, data.IsIngewassen);

            foreach (var layer in data.FilterLayers)
            {
                switch (layer.LayerType)
                {
                    case LayerTypes.UpperFilterLayer:
                        data.AfTop1 = BlockRevetmentFunctions.CalculateAfTop(data.d15f1, data.nf1);
                        data.BfTop1 = BlockRevetmentFunctions.CalculateBfTop(data.d15f1, data.nf1);
                        // Only Af1, Bf1 and kf1 use the clamped d15. AfTop1 and BfTop1 above, and
                        // the joint and hole calculations, use the raw d15f1.
                        var d = ApplyLowerLimitsFirstFilterLayerD15(data.TopLayerId, data.d15f1);

                        data.Af1 = BlockRevetmentFunctions.CalculateAf(d, data.nf1);
                        data.Bf1 = BlockRevetmentFunctions.CalculateBf(d, data.nf1);

                        data.kf1 = BlockRevetmentFunctions.CalculateKf(data.Af1, data.Bf1);
                        break;
                    case LayerTypes.SecondFilterLayer:
                        data.Af2 = BlockRevetmentFunctions.CalculateAf(data.d15f2, data.nf2);
                        data.Bf2 = BlockRevetmentFunctions.CalculateBf(data.d15f2, data.nf2);

                        data.kf2 = BlockRevetmentFunctions.CalculateKf(data.Af2, data.Bf2);
                        break;
                    default:
                        // The filter layer list may only contain upper and second filter layers,
                        // and any other type aborts the calculation.
                        throw new System.IO.InvalidDataException("Unknown filter layer type!");
                }
            }
            
            foreach (var hole in data.Holes)
            {
                // Aro is stored on the hole here and copied into data by CalculateKTopGat later.
                hole.Aro = BlockRevetmentFunctions.CalculateAroGat(data.IsNotGroutedColumnCoverLayerType, data.Sl, data.Ss, data.omega, hole.GatGrootte, data.BBlok, data.LBlok);
            }
        }

        /// <summary>
        /// Apply appropriate lower limits for d15 based on top layer type for first filter layer
        /// </summary>
        /// <param name="coverlayertype">Cover layer type</param>
        /// <param name="d15">d15 in m</param>
        /// <returns>Corrected d15 for given cover layer type</returns>
        public double ApplyLowerLimitsFirstFilterLayerD15(double coverlayertype, double d15)
        {
            var verkalitCoverLayerTypes = new AnyOfSpecification<double>(11.6, 11.7);

            // The lower limit is 0.003 for most cover layers and 0.0001 for 11.6 and 11.7. A d15
            // of 0.002 becomes 0.003 normally but stays 0.002 for those two.
            return Math.Max(!verkalitCoverLayerTypes.IsSatisfiedBy(coverlayertype) ? 0.003 : 0.0001, d15);
        }

        /// <summary>
        /// Get permeability coefficient of a gap using the specified data
        /// </summary>
        /// <param name="data">All data needed to perform the calculation</param>
        /// <returns>Calculated permeability coefficient of a gap</returns>
        internal double GetKtopGat(CoverLayerFeaturesData data)
        {
            if (data.IsIngegoten)
            {
                // Holes in a grouted segment get 1e30 without any calculation.
                return 1e30;
            }

            // With d15f1 = 0.005 and GatGrootte = 0.0004, Rmin = max(0.004, 0.5 * 0.02) = 0.01.
            data.Rmin = Math.Max(0.8 * data.d15f1, 0.5 * Math.Sqrt(data.GatGrootte));

            return CalculateKtopGat(data);
        }

        // calculate is separated from GetKtopGat, so only rmin has to be set outside segment
        internal double CalculateKtopGat(CoverLayerFeaturesData data)
        {
            // The size check comes first, so a zero-size hole yields 0 even when Aro or nf1 is
            // also zero.
            if (new[] { data.GatGrootte }.IfSatisfied(new OneOrMoreZero()))
            {
                return 0.0;
            }

            // A hole with zero Aro or zero porosity gets 1e30 instead of going through the
            // coefficient formulas.
            if (new[] { data.Aro, data.nf1 }.IfSatisfied(new OneOrMoreZero()))
            {
                return 1e30;
            }

            var agat = BlockRevetmentFunctions.GetAgat(data.GatGrootte, data.Aro, data.AfTop1, D, data.Rmin, data.AgTg,
                data.Ai);

            var bgat = BlockRevetmentFunctions.GetBgat(data.GatGrootte, data.Aro, data.BfTop1, D, data.Rmin, data.BgTg,
                data.Bi, data.NInwasInstroom, data.NInstroom);

            return BlockRevetmentFunctions.GetKgat(agat, bgat);
        }

        private double DefineDefaultJointGrouted(RevetmentSegmentResult result, RevetmentSegment segment)
        {
            double? S = GetDefaultJointGrouted(result, segment);

            // A missing default width becomes 1e-10, the same value the callers test against.
            return !S.HasValue ? 1e-10 : (double)S;
        }

        /// <summary>
        /// This reads SafetyFactors, which Calculate assigns before calling it.
        /// </summary>
        private CoverLayerFeaturesData CreateTopLayerFeaturesData(RevetmentSegment segment, RevetmentSegmentResult result)
        {
            RevetmentCoverLayerData data = segment.RevetmentProfile.GetCoverLayer().CoverLayerData;

            var topLayerData = new CoverLayerFeaturesData
            {
                IsNotGroutedColumnCoverLayerType = data.CoverLayerMaterial.IsCoverLayerNotGroutedColumn(),
                D15Inwas = data.D15JointFilling, // often used value 0.007m for EK and OB
                DefaultD15InwasUsed = data.DefaultD15JointFillingSet,
                NInwas = data.PorosityJointFilling,
                NInstroom = data.NInstroom,
                NInwasInstroom = data.GetInwasInstroomPorosity(),
                IsIngewassen = data.WithJointFilling,
                IsIngegoten = segment.IsGrouted(),
                FilterLayers = segment.RevetmentProfile.GetAllFilterLayersFilterLayers(),
                Holes = data.Holes,
                Ss = SafetyFactors.Apply(data.WidthJointsPerpendicularWaterLine, SafetyFactorParameterTypes.CoverLayerJointWidth, segment.GetAnalysisType()),
                Sl = SafetyFactors.Apply(data.WidthJointsParallelWaterLine, SafetyFactorParameterTypes.CoverLayerJointWidth, segment.GetAnalysisType()),
                TopLayerId = data.CoverLayerMaterial.Code(),
                BBlok = data.BlockWidth,
                LBlok = data.BlockLength,
                Di = result.d_top_rek,
                omega = data.RelativeOpenArea,
                blockRevetmentType = segment.BlockRevetmentType,
                DPBA = result.DPBA,
                D15PBA = data.D15PBA,
            };

            // The enlarged thickness is 1.5 times the computed one, so 0.2 m gives 0.3 m.
            topLayerData.Dto = 1.5 * topLayerData.Di;

            // Without an upper filter layer, d15f1, b1 and nf1 stay 0. An nf1 of 0 makes
            // CalculateKtopGat return 1e30 for every nonzero-size hole.
            var upperFilterLayer = segment.GetUpperFilterLayer();
            if (upperFilterLayer != null)
            {
                topLayerData.d15f1 = SafetyFactors.Apply(upperFilterLayer.D15, SafetyFactorParameterTypes.CoverLayerGrainSizeFilter, segment.GetAnalysisType());
                topLayerData.b1 = SafetyFactors.Apply(upperFilterLayer.SoilData.ThicknessFilterLayer, SafetyFactorParameterTypes.CoverLayerFilterThickness, segment.GetAnalysisType());
                topLayerData.nf1 = SafetyFactors.Apply(upperFilterLayer.Porosity, SafetyFactorParameterTypes.CoverLayerPorosityFilter, segment.GetAnalysisType());
            }

            var secondFilterLayer = segment.GetSecondFilterLayer();
            if (secondFilterLayer != null)
            {
                topLayerData.d15f2 = SafetyFactors.Apply(secondFilterLayer.D15, SafetyFactorParameterTypes.CoverLayerGrainSizeFilter, segment.GetAnalysisType());
                topLayerData.b2 = SafetyFactors.Apply(secondFilterLayer.SoilData.ThicknessFilterLayer, SafetyFactorParameterTypes.CoverLayerFilterThickness, segment.GetAnalysisType());
                topLayerData.nf2 = SafetyFactors.Apply(secondFilterLayer.Porosity, SafetyFactorParameterTypes.CoverLayerPorosityFilter, segment.GetAnalysisType());
            }

            var firstGeoTextileLayer = segment.GetFirstGeoTextileLayer();
            if (firstGeoTextileLayer != null)
            {
                topLayerData.AgTg = BlockRevetmentFunctions.CalculateAgTg(firstGeoTextileLayer.GeoTextileData.Discharge, firstGeoTextileLayer.GeoTextileData.PressureHeadDifference);
                topLayerData.BgTg = BlockRevetmentFunctions.CalculateBgTg(firstGeoTextileLayer.GeoTextileData.Discharge, firstGeoTextileLayer.GeoTextileData.PressureHeadDifference);
            }

            topLayerData.NInwasInstroom = data.GetInwasInstroomPorosity();
            topLayerData.NInwas = data.PorosityJointFilling;
            topLayerData.NInstroom = data.NInstroom;

            // SynchronizeData writes these start values back for any value that the chosen path
            // does not calculate.
            topLayerData.KTopTo = 1e30;
            topLayerData.KTop = 1e30;
            topLayerData.Labda = 1e30;
            topLayerData.LabdaTo = 1e30;
            topLayerData.KTopLangs = 1e30;
            topLayerData.KTopLangsTo = 1e30;
            topLayerData.KTopStoot = 1e30;
            topLayerData.KTopStootTo = 1e30;

            return topLayerData;
        }

        private void SynchronizeData(CoverLayerFeaturesData data, RevetmentSegment segment)
        {
            RevetmentCoverLayerData topLayer = segment.GetCoverLayer().CoverLayerData;

            topLayer.KTopLangs = data.KTopLangs;
            topLayer.KTopLangsTo = data.KTopLangsTo;
            topLayer.KTopStoot = data.KTopStoot;
            topLayer.KTopStootTo = data.KTopStootTo;
            topLayer.LeakageLength = data.Labda;
            topLayer.LeakageLengthEnlargedCoverLayerThickness = data.LabdaTo;
            topLayer.KTop = data.KTop;
            topLayer.KTopTo = data.KTopTo;

            foreach (var layer in data.FilterLayers)
            {
                switch (layer.LayerType)
                {
                    case LayerTypes.UpperFilterLayer:
                        // This assumes GetUpperFilterLayer returns a layer whenever the filter
                        // layer list contains an upper filter layer.
                        RevetmentSoilData upperFilterLayer = segment.GetUpperFilterLayer().SoilData;
                        upperFilterLayer.Af = data.Af1;
                        upperFilterLayer.Bf = data.Bf1;
                        upperFilterLayer.Kf = data.kf1;
                        break;
                    case LayerTypes.SecondFilterLayer:
                        RevetmentSoilData secondFilterLayer = segment.GetSecondFilterLayer().SoilData;
                        secondFilterLayer.Af = data.Af2;
                        secondFilterLayer.Bf = data.Bf2;
                        secondFilterLayer.Kf = data.kf2;
                        break;
                    default:
                        throw new System.IO.InvalidDataException("Unknown filter layer type!");
                }
            }

            int holeIndex = -1;
            foreach (var hole in data.Holes)
            {
                holeIndex++;
                // GetHole is called for every hole, but only indices 0 to 2 receive the computed
                // values. Later holes are calculated but not stored.
                Hole dataHole = topLayer.GetHole(holeIndex);
                switch (holeIndex)
                {
                    case 0:
                    case 1:
                    case 2:
                        dataHole.KTopGat = hole.KTopGat;
                        dataHole.KTopGatTo = hole.KTopGatTo;
                        break;
                }
            }
        }

        /// <summary>
        /// Data for cover layer features
        /// </summary>
        public class CoverLayerFeaturesData
        {
            /// <summary>
            /// af
            /// </summary>
            public double Af1;

            /// <summary>
            /// af
            /// </summary>
            public double Af2;

            /// <summary>
            /// af
            /// </summary>
            public double AfTop1;

            /// <summary>
            /// Agtg
            /// </summary>
            public double AgTg;

            /// <summary>
            /// ai
            /// </summary>
            public double Ai;

            /// <summary>
            /// aro
            /// </summary>
            public double Aro;

            /// <summary>
            /// B block
            /// </summary>
            public double BBlok;

            /// <summary>
            /// bf
            /// </summary>
            public double Bf1;

            /// <summary>
            /// bf
            /// </summary>
            public double Bf2;

            /// <summary>
            /// bf
            /// </summary>
            public double BfTop1;

            /// <summary>
            /// Bgtg
            /// </summary>
            public double BgTg;

            /// <summary>
            /// bi
            /// </summary>
            public double Bi;

            /// <summary>
            /// d15joint
            /// </summary>
            public double D15Inwas;

            /// <summary>
            /// Whether the default d15 of the joint filling was used
            /// </summary>
            public bool DefaultD15InwasUsed;

            /// <summary>
            /// D
            /// </summary>
            public double Di;

            /// <summary>
            /// D with increased cover layer thickness
            /// </summary>
            public double Dto;

            /// <summary>
            /// filterLayers
            /// </summary>
            public IEnumerable<RevetmentSoilLayer> FilterLayers;

            /// <summary>
            /// holes
            /// </summary>
            public IEnumerable<Hole> Holes;

            /// <summary>
            /// ingegoten
            /// </summary>
            public bool IsIngegoten;

            /// <summary>
            /// ingewassen
            /// </summary>
            public bool IsIngewassen;

            /// <summary>
            /// ktop
            /// </summary>
            public double KTop;

            /// <summary>
            /// ktop with increased cover layer thickness
            /// </summary>
            public double KTopTo;

            /// <summary>
            /// ktopLangsho1 / k-top, langsh1
            /// </summary>
            [NotInvalid]
            public double KTopLangs;

            /// <summary>
            /// This is KTopLangs computed with Dto instead of Di.
            /// </summary>
            public double KTopLangsTo;

            /// <summary>
            /// ktopstootho1 / k-top, stoot1
            /// </summary>
            [NotInvalid]
            public double KTopStoot;

            /// <summary>
            /// This is KTopStoot computed with Dto instead of Di.
            /// </summary>
            public double KTopStootTo;

            /// <summary>
            /// L block
            /// </summary>
            public double LBlok;

            /// <summary>
            /// Seepage length
            /// </summary>
            public double Labda;

            /// <summary>
            /// Seepage length with increased cover layer thickness
            /// </summary>
            public double LabdaTo;

            /// <summary>
            /// Rmin
            /// </summary>
            public double Rmin;

            /// <summary>
            /// Width of joints parallel to the water line
            /// </summary>
            public double Sl;

            /// <summary>
            /// Width of joints perpendicular to the water line
            /// </summary>
            public double Ss;

            /// <summary>
            /// Cover layer code
            /// </summary>
            public double TopLayerId;

            /// <summary>
            /// Thickness of the upper filter layer
            /// </summary>
            public double b1;

            /// <summary>
            /// Thickness of the second filter layer
            /// </summary>
            public double b2;

            /// <summary>
            /// d15 (m)
            /// </summary>
            public double d15f1;

            /// <summary>
            /// d15 (m)
            /// </summary>
            public double d15f2;

            /// <summary>
            /// k / kf
            /// </summary>
            public double kf1;

            /// <summary>
            /// k / kf
            /// </summary>
            public double kf2;

            /// <summary>
            /// porosity
            /// </summary>
            [Specification.NotZeroAttribute]
            public double nf1;

            /// <summary>
            /// porosity
            /// </summary>
            [Specification.NotZeroAttribute]
            public double nf2;

            /// <summary>
            /// omega
            /// </summary>
            public double omega;

            /// <summary>
            /// Revetment type. <see cref="BlockRevetmentType"/>
            /// </summary>
            public BlockRevetmentType blockRevetmentType;

            /// <summary>
            /// foutenAanwezig
            /// </summary>
            public bool foutenAanwezig;

            /// <summary>
            /// Gets or sets the DPBA.
            /// </summary>
            /// <value>The parameter DPBA.</value>
            public double DPBA { get; set; }

            /// <summary>
            /// Gets or sets the D15PBA.
            /// </summary>
            /// <value>The parameter D15PBA.</value>
            public double D15PBA { get; set; }

            /// <summary>
            /// Gets or sets the gat aantal.
            /// </summary>
            /// <value>The gat aantal.</value>
            public int GatAantal { get; set; }

            /// <summary>
            /// Gets or sets the gat grootte.
            /// </summary>
            /// <value>The size of the hole.</value>
            public double GatGrootte { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is not grouted column cover layer type.
            /// </summary>
            /// <value><c>true</c> if this instance is not grouted column cover layer type; otherwise, <c>false</c>.</value>
            public bool IsNotGroutedColumnCoverLayerType { get; set; }

            /// <summary>
            /// Gets or sets the N instroom. Porositeit in geval van instroming
            /// </summary>
            /// <value>The n instroom.</value>
            public double NInstroom { get; set; }

            /// <summary>
            /// Gets or sets the n instroom inwas. Porosity of infiltration
            /// </summary>
            /// <value>The n instroom inwas.</value>
            public double NInwasInstroom { get; set; }

            /// <summary>
            /// Gets or sets the n inwas.
            /// </summary>
            /// <value>The n inwas.</value>
            public double NInwas { get; set; }
        }
    }
}
