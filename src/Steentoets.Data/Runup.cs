/*
 * Computes the run-up of a revetment segment at the normative water level and writes the
 * intermediate and final values back onto the segment. Calculate stores the segment in
 * ActiveSegment, takes over its log appender, and gathers wave height, peak period, berm values
 * and beta into a RunupData. It then runs the slope, breaker-parameter and run-up steps in a fixed
 * order, because each step reads the field the previous one wrote. CalculateTanaOploop reads
 * ActiveSegment, so it needs a prior Calculate call. Update copies the results between segments.
 */
using System;
using Steentoets.Data.Specifications;
using Steentoets.Infrastructure;
using Steentoets.Specification;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
    public class Runup : ILogAppender, ILogSubject
    {
        /// <summary>
        /// Set by Calculate and read by CalculateTanaOploop; it is null until Calculate has run.
        /// </summary>
        private RevetmentSegment ActiveSegment;

        [NonSerialized]
        private Action<LogMessage> logAppender;

        [NonSerialized]
        private object logSubject;

        public Action<LogMessage> LogAppender
        {
            get { return logAppender; }
            set { SetLogAppender(value); }
        }

        public object LogSubject
        {
            get
            {
                if (logSubject == null)
                {
                    return this;
                }
                return logSubject;
            }
            set { logSubject = value; }
        }

        public void Calculate(RevetmentSegment segment)
        {
            if (segment == null)
            {
                throw new ArgumentNullException("segment");
            }

            ActiveSegment = segment;

            // Using the segment's appender, with the segment as subject, routes the info messages
            // logged during the steps to that segment.
            LogAppender = ActiveSegment.LogAppender;
            LogSubject = ActiveSegment;

            // Every input is evaluated at this one level, which also fills both h_toets and hMWS
            // below.
            var normativeWaterLevel = ActiveSegment.ParentCrossSectionInfo.HydraulicCondition.NormativeWaterLevel;
            ActiveSegment.SignificantWaveHeightAtNormativeLevel = ActiveSegment.Hs(normativeWaterLevel);
            ActiveSegment.PeakPeriodAtNormativeLevel = ActiveSegment.Tp(normativeWaterLevel);
            ActiveSegment.dbRunup = ActiveSegment.ParentCrossSectionInfo.GetdB(normativeWaterLevel);
            
            ActiveSegment.BBermRunup = ActiveSegment.GetBBerm(
                normativeWaterLevel,
                ActiveSegment.indBerm,
                ActiveSegment.ZTop,
                ActiveSegment.ZOnder,
                ActiveSegment);
            
            ActiveSegment.LBermRunup = ActiveSegment.ParentCrossSectionInfo.GetLBermOploop(
                normativeWaterLevel,
                ActiveSegment.dbRunup,
                ActiveSegment.SignificantWaveHeightAtNormativeLevel);

            var runupData = new RunupData
            {
                h_toets = normativeWaterLevel,
                dBOploop = ActiveSegment.dbRunup,
                BBermOploop = ActiveSegment.BBermRunup,
                LBermOploop = ActiveSegment.LBermRunup,
                hMWS = normativeWaterLevel,
                hs_toets = ActiveSegment.SignificantWaveHeightAtNormativeLevel,
                tp_toets = ActiveSegment.PeakPeriodAtNormativeLevel,
                beta = ActiveSegment.Beta(normativeWaterLevel)
            };

            // The order matters: ksi needs tana_oploop, and the run-up needs ksi_toets.
            CalculateTanaOploop(runupData);
            CalculateKsiOploop(runupData);
            CalculateOploop(runupData);

            ActiveSegment.TanaRunup = runupData.tana_oploop;
            ActiveSegment.ksi_op_toets = runupData.ksi_toets;
            ActiveSegment.RunupZTwoProcent = runupData.oploop;
        }

        /// <summary>
        /// Sets oploop to CInvalid first, so every early return below leaves that marker.
        /// </summary>
        public void CalculateOploop(RunupData data)
        {
            data.oploop = InvalidValues.CInvalid;

            // Any invalid berm, depth, wave height or ksi input, a zero ksi or wave height, or a
            // negative ksi gives no result.
            if (new[]
                                    {
                                        data.LBermOploop,
                                        data.BBermOploop,
                                        data.dBOploop,
                                        data.hs_toets,
                                        data.ksi_toets
                                    }.IfSatisfied(new OneOrMoreInvalid()))
            {
                return;
            }

            if (new[] { data.ksi_toets, data.hs_toets }.IfSatisfied(new OneOrMoreZero()))
            {
                return;
            }

            if (data.ksi_toets < 0)
            {
                return;
            }

            // With a berm (non-zero LBermOploop), tphi grows with dBOploop relative to twice the
            // wave height and is capped at pi. For example, dB 0, hs 1, BBerm 5 and LBerm 20 give
            // tphi 0 and gammaBerm = 1 - 0.25 = 0.75. gammaBerm never drops below 0.6.
            var hSMax = 2*data.hs_toets;
            var gammaBerm = 1.0;

            var hasBerm = Math.Abs(data.LBermOploop) > 1.0E-10;
            if (hasBerm)
            {
                var tphi = Math.Min(Math.Abs(Math.PI*data.dBOploop/hSMax), Math.PI);
                gammaBerm = Math.Max(1 - data.BBermOploop/data.LBermOploop*(0.5 + 0.5*Math.Cos(tphi)), 0.6);
            }

            // Reduces by 0.0022 per unit of beta, bottoming out at 0.824 from |beta| = 80.
            var gammaBeta = Math.Max(1 - 0.0022*Math.Abs(data.beta), 0.824);
            // Takes hs times the smaller of the breaking and maximum values. For example, ksi
            // 1.084, gammaBerm 1, beta 0 and hs 2 give breaking 1.6625 and maximum 0.95*(4.3-1.6)
            // = 2.565, so oploop = 3.325.
            var relativeRunupBreaking = 1.6625*gammaBerm*data.ksi_toets/1.084;
            var relativeRunupMaximum = 0.95*(4.30 - 1.600/Math.Sqrt(data.ksi_toets/1.084));

            data.oploop = gammaBeta*data.hs_toets*Math.Min(relativeRunupBreaking, relativeRunupMaximum);
        }

        /// <summary>
        /// Throws unless tp_toets and hs_toets are non-zero. A period above 30 or a height above 10
        /// is only logged, and the value is passed on unchanged.
        /// </summary>
        public void CalculateKsiOploop(RunupData data)
        {
            Validator.ThrowIfNotValid(data, new ValidationGroup("CalculateKsiOploop"));

            if (data.tp_toets > 30)
            {
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("InfoMaxTpBijToetsPeilGehanteerdID"), data.tp_toets));
            }

            if (data.hs_toets > 10)
            {
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("InfoMaxHsBijToetsPeilGehanteerdID"), data.hs_toets));
            }

            data.ksi_toets = GeneralCalculationFunctions.GetBreakerParameter(data.tana_oploop, data.hs_toets, data.tp_toets);
        }

        /// <summary>
        /// Throws unless h_toets and hs_toets are valid, then asks ActiveSegment for the slope from
        /// the water level, wave height and berm values.
        /// </summary>
        public void CalculateTanaOploop(RunupData data)
        {
            Validator.ThrowIfNotValid(data, new ValidationGroup("CalculateTanaOploop"));

            data.tana_oploop = ActiveSegment.GetTanaOploop(data.h_toets, data.hs_toets, data.BBermOploop, data.dBOploop);
        }

        /// <summary>
        /// Copies the eight run-up fields, intermediate values included, from one segment to
        /// another without recalculating.
        /// </summary>
        internal void Update(RevetmentSegment source, RevetmentSegment destination)
        {
            destination.SignificantWaveHeightAtNormativeLevel = source.SignificantWaveHeightAtNormativeLevel;
            destination.PeakPeriodAtNormativeLevel = source.PeakPeriodAtNormativeLevel;
            destination.dbRunup = source.dbRunup;
            destination.BBermRunup = source.BBermRunup;
            destination.LBermRunup = source.LBermRunup;
            destination.TanaRunup = source.TanaRunup;
            destination.ksi_op_toets = source.ksi_op_toets;
            destination.RunupZTwoProcent = source.RunupZTwoProcent;
        }

        private void SetLogAppender(Action<LogMessage> value)
        {
            logAppender = value;
        }

        /// <summary>
        /// Carries the inputs and results between the three steps. Each validation attribute
        /// belongs to a named group, and a Validator call checks only the group it is given.
        /// </summary>
        public class RunupData
        {
            [NotInvalid(GroupName = "CalculateTanaOploop")]
            public double h_toets { get; set; }

            [NotZero(GroupName = "CalculateKsiOploop")]
            public double tp_toets { get; set; }

            [NotInvalid(GroupName = "CalculateOploop")]
            public double BBermOploop { get; set; }

            [NotInvalid(GroupName = "CalculateOploop")]
            public double LBermOploop { get; set; }

            public double hMWS { get; set; }

            [NotInvalid(GroupName = "CalculateOploop")]
            [NotInvalid(GroupName = "CalculateTanaOploop")]
            [NotZero(GroupName = "CalculateKsiOploop")]
            public double hs_toets { get; set; }

            public double beta { get; set; }

            [NotInvalid(GroupName = "CalculateOploop")]
            public double dBOploop { get; set; }

            [NotZero(GroupName = "CalculateOploop")]
            public double ksi_toets { get; set; }

            public double tana_oploop { get; set; }

            public double ksi_op_toets { get; set; }

            public double oploop { get; set; }
        }
    }
}
