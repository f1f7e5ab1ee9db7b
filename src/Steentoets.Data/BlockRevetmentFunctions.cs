using System;
using Steentoets.Data.Specifications;
using Steentoets.Infrastructure;
namespace Steentoets.Data
{
    /// <summary>
    /// Class for the block revetment functions.
    /// </summary>
    public static class BlockRevetmentFunctions
    {
        /// <summary>
        /// Calculates the A parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="d15">The d15 value.</param>
        /// <param name="nf">The porosity factor.</param>
        /// <returns>The A parameter.</returns>
        public static double CalculateAf(double d15, double nf)
        {
            // Af = 160·1.2e-6·(1−nf)² / (9.8·nf³·d15²). With nf = 0.4 and d15 = 0.01: 6.912e-5 /
            // 6.272e-5 ≈ 1.10. nf = 0 or d15 = 0 divides by zero.
            return 160*(1.2e-06*Math.Pow((1 - nf),2))/(9.8*Math.Pow(nf, 3)*Math.Pow(d15, 2));
        }

        /// <summary>
        /// Calculates the B parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="d15">The d15 value.</param>
        /// <param name="nf">The porosity factor.</param>
        /// <returns>The B parameter.</returns>
        public static double CalculateBf(double d15, double nf)
        {
            // With nf = 0.4 and d15 = 0.01: 2.2 / 0.01568 ≈ 140.3.
            return 2.2/(9.8*Math.Pow(nf, 2)*d15);
        }

        /// <summary>
        /// Calculates the AgTg parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="q">The q value.</param>
        /// <param name="h">The h value.</param>
        /// <returns>The AgTg parameter.</returns>
        public static double CalculateAgTg(double q, double h)
        {
            double value = 0; 
            // A q of 0 or less gives 0 instead of dividing by q.
            if (q > 0)
            {
                value = (h/q)*0.8;
            }
			return value;
        }

        /// <summary>
        /// Calculates the BgTg parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="q">The q value.</param>
        /// <param name="h">The h value.</param>
        /// <returns>The BgTg parameter.</returns>
        public static double CalculateBgTg(double q, double h)
        {
            double value = 0; 
            // A q of 0 or less gives 0 instead of dividing by q².
            if (q > 0)
            {
                value = (h / Math.Pow(q,2)) * 0.2;
            }
            return value;
        }

        /// <summary>
        /// Calculates the AfTop parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="d15">The d15 value.</param>
        /// <param name="nf">The porosity factor.</param>
        /// <returns>The AfTop parameter.</returns>
        public static double CalculateAfTop(double d15, double nf)
        {
            // Porosity is raised by 0.1 for the top layer, so nf = 0.4 is evaluated as 0.5.
            return 160 * (1.2e-06 * Math.Pow((1 - nf - 0.1), 2)) / (9.8 * Math.Pow(nf + 0.1, 3) * Math.Pow(d15, 2));
        }

        /// <summary>
        /// Calculates the BfTop parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="d15">The d15 value.</param>
        /// <param name="nf">The porosity factor.</param>
        /// <returns>The BfTop parameter.</returns>
        public static double CalculateBfTop(double d15, double nf)
        {
            return 0.14 / (9.8 * Math.Pow(nf + 0.1, 5) * d15);
        }

        /// <summary>
        /// Calculates the Bi parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="d15">The d15 value.</param>
        /// <param name="nf">The porosity factor.</param>
        /// <param name="isIngewassen">is true when the block is not grouted.</param>
        /// <returns>The Bi parameter.</returns>
        public static double CalculateBi(double d15, double nf, bool isIngewassen)
        {
            // When not ingewassen, Bi is 0, which drops the bi term from GetBgat.
            if (!isIngewassen) return 0;
            return 0.1 / (9.8 * Math.Pow(nf, 5) * d15);
        }

        /// <summary>
        /// Calculates the Ai parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="d15">The d15 value.</param>
        /// <param name="nf">The porosity factor.</param>
        /// <param name="isIngewassen">is true when the block is not grouted.</param>
        /// <returns>The Ai parameter.</returns>
        public static double CalculateAi(double d15, double nf, bool isIngewassen)
        {
            // When ingewassen, Ai equals Af for the same d15 and nf.
            if (!isIngewassen) return 0;
            return CalculateAf(d15, nf);
        }

        /// <summary>
        /// Calculates the Kf value in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="af">The af.</param>
        /// <param name="bf">The bf.</param>
        /// <returns>The kf value.</returns>
        public static double CalculateKf(double af, double bf)
        {
            // Positive root of 0.3·bf·k² + af·k − 1 = 0. With af ≈ 1.10 and bf ≈ 140.3: (−1.10 +
            // 13.02) / 84.2 ≈ 0.142. A non-positive discriminant gives 0.
            var discriminant = Math.Pow(af, 2) + (1.2 * bf);
            return discriminant > 0 ? ((-af) + Math.Pow(discriminant, 0.5))/(0.6*bf) : 0.0;
        }

        /// <summary>
        /// Calculates the Aro parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="isNotGroutedColumn">indicates if the column is not grouted.</param>
        /// <param name="sl">The sl parameter.</param>
        /// <param name="ss">The ss parameter.</param>
        /// <param name="omega">The omega value.</param>
        /// <param name="holesize">The holesize.</param>
        /// <param name="bblok">The bblok value.</param>
        /// <param name="lblok">The lblok value.</param>
        /// <returns>An Aro value.</returns>
        public static double CalculateAroGat(bool isNotGroutedColumn, double sl, double ss, double omega,
            double holesize, double bblok, double lblok)
        {
            // When both joint widths are effectively zero, the given omega is returned as is.
            if ((sl <= double.Epsilon) && (ss <= double.Epsilon))
            {
                return omega;
            }

            if (isNotGroutedColumn)
                return omega;

            // Each block dimension is widened by its joint plus 0.0003 before the hole size is
            // divided by the resulting area.
            return holesize/(bblok + sl + 0.0003)/(lblok + ss + 0.0003);
        }

        /// <summary>
        /// Calculates the Aro parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="ss">The ss value.</param>
        /// <param name="lblok">The lblok value.</param>
        /// <returns>An Aro value.</returns>
        public static double CalculateAroStootVoeg(double ss, double lblok)
        {
            // 0.3·10⁻³ is the same 0.0003 joint allowance. With ss = 0.0017 and lblok = 0.3: 0.002
            // / 0.302 ≈ 0.0066.
            return (ss + 0.3 * Math.Pow(10, -3))/(lblok + ss + 0.3 * Math.Pow(10, -3));
        }


        /// <summary>
        /// Calculates the Ss parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="ss">The ss value.</param>
        /// <returns>An Ss value.</returns>
        public static double CalculateSStootVoeg(double ss)
        {
            return (ss + 0.3 * Math.Pow(10, -3));
        }

        /// <summary>
        /// Calculates the Aro parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="sl">The sl value.</param>
        /// <param name="bblok">The bblok value.</param>
        /// <returns>An Aro value.</returns>
        public static double CalculateAroLangsVoeg(double sl, double bblok)
        {
            return (sl + 0.3 * Math.Pow(10, -3))/(bblok + sl + 0.3 * Math.Pow(10, -3));
        }

        /// <summary>
        /// Calculates the Sl parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="sl">The sl value.</param>
        /// <returns>An Sl value.</returns>
        public static double CalculateSLangsVoeg(double sl)
        {
            return sl + 0.3 * Math.Pow(10, -3);
        }

        /// <summary>
        /// Gets the Agat.
        /// </summary>
        /// <param name="gatGrootte"></param>
        /// <param name="aro">The aro value.</param>
        /// <param name="afTop">The Af top value.</param>
        /// <param name="d">The D value.</param>
        /// <param name="rmin">The rmin value.</param>
        /// <param name="agTg">The agTg value.</param>
        /// <param name="ai">The ai value.</param>
        /// <returns>the Agat.</returns>
        public static double GetAgat(double gatGrootte, double aro, double afTop, double d, double rmin, double agTg, double ai)
        {
            var holerad = gatGrootte / (4 * Math.PI * aro); //zeer hoge waarde bij aro = 0 (bij Nauw!)
            return afTop / d * Math.Sqrt(holerad) * ((1 / rmin * Math.Sqrt(holerad)) - 2) + agTg / (d * aro) + ai / (2 * aro);
        }

        /// <summary>
        /// Gets the Bgat.
        /// </summary>
        /// <param name="gatGrootte"></param>
        /// <param name="aro">The aro value.</param>
        /// <param name="bfTop">The Bf top value.</param>
        /// <param name="D">The D.</param>
        /// <param name="rmin">The rmin value.</param>
        /// <param name="bgTg">The bgTg value.</param>
        /// <param name="bi">The bi value.</param>
        /// <param name="nInwasInstroom">The nInwasInstroom value.</param>
        /// <param name="nInstroom">The nInstroom value.</param>
        /// <returns>The Bgat.</returns>
        public static double GetBgat(double gatGrootte, double aro, double bfTop, double D, double rmin, double bgTg, double bi,
            double nInwasInstroom, double nInstroom)
        {
             // This returns before dividing by nInwasInstroom. A Bgat of 1e30 makes GetKgat about
             // 1e-15.
             if (nInwasInstroom.AlmostEquals(0)) return 1e30;
            var holerad = gatGrootte / (4 * Math.PI * aro);

            return   1 / (9.8 * D * Math.Pow(aro, 2)) *
                                    (1 - 1 / nInwasInstroom + (1 - Math.Pow(aro, 2)) / (2 * Math.Pow(nInstroom, 2)))
                        + ((1 / (9.8 * D) * (1 - 1 / aro)) + bfTop / D * Math.Sqrt(holerad) *
                            (3 * Math.Pow(1 / rmin * Math.Sqrt(holerad), 3) - 4) + bgTg / (D * Math.Pow(aro, 2)) +
                           bi / (2 * Math.Pow(aro, 2)));
        }

        /// <summary>
        /// Gets the Kgat value.
        /// </summary>
        /// <param name="aGat">The agat value.</param>
        /// <param name="bGat">The Bgat value.</param>
        /// <returns>The Kgat value.</returns>
        public static double GetKgat(double aGat, double bGat)
        {
            // Positive root of bGat·k² + aGat·k − 1 = 0. It is 0 when bGat is not positive or the
            // discriminant is not positive.
            var discriminant = Math.Pow(aGat, 2) + (4 * bGat);
            return (discriminant > 0 && bGat > 0) ? ((-aGat) + Math.Pow(discriminant, 0.5))/(2*bGat) : 0.0;
        }

        /// <summary>
        /// Calculates the D value.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>The D value.</returns>
        public static double CalculateDOverFlow(BlockRevetmentFunctionsData data)
        {
            var value = data.DOverWaves;
            AnyOfSegmentType typesvoorbovenstrooming = new AnyOfSegmentType(SegmentTypes.BovenBeloop,
                SegmentTypes.OnderBeloop, SegmentTypes.BuitenBerm, SegmentTypes.OnderBeloopBovenBeloop);
            // The wave value is kept when there is no flow, when the lower of Zo and Zb lies above
            // htoets, or when the segment type is not one of the four listed.
            if ((!data.IsStroming) || (Math.Min(data.Zo, data.Zb) > data.htoets) ||
                !typesvoorbovenstrooming.IsSatisfiedBy(data.segmenttype))
            {
                return value;
            }

            // Top layer ids 25.1 and 35, and any id with (id·100) mod 10 equal to 3, are not
            // reduced for flow.
            if (Math.Abs(data.TopLayerTypeId - 25.1) < 1e-10 || Math.Abs(data.TopLayerTypeId - 35) < 1e-10 ||
                Math.Abs(((data.TopLayerTypeId*100) % 10) - 3) < 1e-10)
            {
                return value;
            }

            if (data.IsToetsing && data.ScoreErvaringStroming == ExperienceRemainingTypes.Insufficient)
            {
                // 99 is returned in assessment mode when flow experience is scored insufficient.
                value = 99;
                return value;
            }

            // D_i − u²/(1.51²·9.8·delta). With u = 2, delta = 1.65 and D_i = 0.3: 0.3 − 4/36.87 ≈
            // 0.19.
            value = data.D_i - (Math.Pow(data.uStroom, 2) / (Math.Pow(1.51, 2) * 9.8 * data.delta));

            // The result is the smaller of the flow value and DOverWaves.
            if (value <= data.DOverWaves)
            {
                return value; 
            }
            value = data.DOverWaves;
            return value;
        }

        /// <summary>
        /// Calculates the FB parameter in the formula of the revetment functions per slope segment.
        /// </summary>
        /// <param name="N">The N value.</param>
        /// <param name="cH">The cH value.</param>
        /// <returns>the FB.</returns>
        public static double CalculateFB(double N, double cH)
        {
            // The exponent is 5/18, and Math.Log is the natural log. N = 1000 and cH = 1 give
            // 1.71·1/min(2.63, 1.71) ≈ 1.0. N = 1 divides by zero.
            double FB = 1.71*Math.Min(1.54, cH)/Math.Min(Math.Pow(Math.Log(N), 0.5),
                cH*Math.Pow(Math.Log(N), 0.2777777777777777777777778));
            return FB;
        }

        /// <summary>
        /// Calculate FS for the front.
        /// </summary>
        /// <param name="C1">The C1 value.</param>
        /// <param name="C2">The C2 value.</param>
        /// <param name="N">The N value.</param>
        /// <returns>the FS.</returns>
        public static double CalculateFSFront(double C1, double C2, double N)
        {
            // log10(N/1000) is 0 at N = 1000, giving 1. The result never drops below C2.
            double FSFront = Math.Max(1 - C1*Math.Log10(N/1000), C2);
            return FSFront;
        }

        /// <summary>
        /// Calculate parameter S.
        /// </summary>
        /// <param name="BlockWidth">The width of the revetment block.</param>
        /// <param name="BlockLength">The length of the revetment block.</param>
        /// <param name="RelativeOpenArea">The relative open area.</param>
        /// <returns>the s parameter.</returns>
        public static double CalculateS(double BlockWidth, double BlockLength, double RelativeOpenArea)
        {
            // S is the joint width for which (B+S)(L+S) = B·L/(1−Ω), the positive root of S² +
            // (B+L)S − Ω·B·L/(1−Ω) = 0. Ω = 1 divides by zero.
            double S = -0.5*(BlockWidth + BlockLength) + Math.Sqrt(RelativeOpenArea*BlockWidth*BlockLength/
                (1 - RelativeOpenArea) + 0.25*Math.Pow(BlockWidth + BlockLength, 2));
            return S;
        }

        /// <summary>
        /// Calculate parameter k_joint.
        /// </summary>
        /// <param name="Aspleet">The A value.</param>
        /// <param name="Bspleet">The B value.</param>
        /// <returns>the KVoeg value.</returns>
        public static double CalculateKVoeg(double Aspleet, double Bspleet)
        {

            var discriminant = Math.Pow(Aspleet, 2) + (4 * Bspleet);
            // Here the discriminant must exceed 1e-10, not just 0, before the root is taken.
            double KVoeg = discriminant > 1e-10 ? ((-Aspleet) + Math.Pow(discriminant, 0.5))/(2*Bspleet) : 0.0;
            return KVoeg;
        }
    }
}
