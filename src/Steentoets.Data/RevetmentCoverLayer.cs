/*
 * Wraps a revetment layer around a RevetmentCoverLayerData object kept in the base class's
 * LayerData and exposes it as CoverLayerData. Validation merges the base checks, the data's own
 * checks and the Validator results, and changes to the log subject or appender are passed on to
 * the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steentoets.Infrastructure;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
    [Serializable]
    public class RevetmentCoverLayer : AbstractRevetmentLayer
    {
        #region Constructor

        public RevetmentCoverLayer() : base(typeof(RevetmentCoverLayerData))
        {
            // Creates the data object that the CoverLayerData getter reads back through LayerData.
            LayerData = new RevetmentCoverLayerData();

        }

        #endregion

        #region Validation

        protected internal override IEnumerable<ValidationResult> Validation(double coverlayercode)
        {
            List<ValidationResult> results = base.Validation(coverlayercode).ToList();
            results.AddRange(CoverLayerData.Validation());
            // Results stay in order: the base layer checks first, then the cover data's own
            // checks, then Validator run over this layer.
            results.AddRange(Validator.Validate(this));

            return results;
        }

        #endregion

        #region Properties

        public RevetmentCoverLayerData CoverLayerData
        {
            get
            {
                return LayerData as RevetmentCoverLayerData;
            }
            set
            {
                LayerData = value;
                // After assignment, the layer's current LayerType and SubSoilType are copied onto
                // the data, read back through the getter.
                CoverLayerData.LayerTypes = this.LayerType;
                CoverLayerData.SubSoilType = this.SubSoilType;
            }
        }

        #endregion

        #region Set functions

        protected internal override void SetLogSubject(object logSubject)
        {
            base.SetLogSubject(logSubject);
            CoverLayerData.LogSubject = logSubject;
        }

        protected internal override void SetLogAppender(Action<LogMessage> logAppender)
        {
            base.SetLogAppender(logAppender);
            CoverLayerData.LogAppender = logAppender;
        }

        #endregion
    }
}
