/*
 * Wraps a revetment layer around a RevetmentSoilData object kept in LayerData and exposes its D
 * values, thicknesses, porosity and clay quality as layer properties. Validation returns the base,
 * soil-data and Validator results as one list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steentoets.Infrastructure;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
    [Serializable]
    public class RevetmentSoilLayer : AbstractRevetmentLayer
    {
        #region Constructor

        public RevetmentSoilLayer() : base(typeof(RevetmentSoilData))
        {
        }

        #endregion

        #region Validation

        protected internal override IEnumerable<ValidationResult> Validation(double coverlayercode)
        {
            // LayerType and SubSoilType are copied onto the soil data before it validates. Its
            // layer checks switch on LayerTypes, and its porosity default is looked up by
            // SubSoilType.
            SoilData.LayerTypes = this.LayerType;
            SoilData.SubSoilType = this.SubSoilType;
            List<ValidationResult> results = base.Validation(coverlayercode).ToList();
            results.AddRange(SoilData.Validation(coverlayercode));
            results.AddRange(Validator.Validate(this));
            return results;
        }

        #endregion

        #region Properties

        public RevetmentSoilData SoilData
        {
            get
            {
                return LayerData as RevetmentSoilData;
            }
            set
            {
                LayerData = value;
            }
        }

        public double AfTop { get; set; }

        public double BfTop { get; set; }

        public Action<LogMessage> LogAppender
        {
            get; set;
        }

        public new double D15 { get { return SoilData.D15; } }

        public double Porosity { get { return SoilData.Porosity; } }

        /// <summary>
        /// Setters go through the soil data's Set methods, so absent or invalid input ends up as
        /// double.MinValue or a default rather than as given.
        /// </summary>
        public ClayQualityType ClayQuality { get { return SoilData.ClayQuality; } set { SoilData.SetClayQuality(value); } }

        public double ThicknessClay { get { return SoilData.ThicknessClay; } set { SoilData.SetThicknessClay(value); } }

        public new double D50 { get { return SoilData.D50; } set { SoilData.SetD50(value); } }

        public new double D90 { get { return SoilData.D90; } set { SoilData.SetD90(value); } }

        public new double ThicknessFilterLayer { get { return SoilData.ThicknessFilterLayer; } set { SoilData.SetThicknessFilterLayer(value); } }

        #endregion

        #region Set functions

        protected internal override void SetLogSubject(object value)
        {
            base.SetLogSubject(value);
            SoilData.LogSubject = value;
        }

        protected internal override void SetLogAppender(Action<LogMessage> value)
        {
            base.SetLogAppender(value);
            // Passes the appender to the soil data, whose SetThicknessClay,
            // SetThicknessFilterLayer and SetClayQuality log through it.
            SoilData.SetLogAppender(value);
        }

        #endregion
    }
}
