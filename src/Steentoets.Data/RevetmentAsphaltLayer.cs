/*
 * Wraps RevetmentAsphaltData as the layer data of an asphalt revetment layer that can be
 * serialized to XML. The constructor gives the base class the data type, and AsphaltData casts
 * LayerData back to it, which yields null for any other type. B forwards to the data, so setting
 * it goes through SetB and its default handling. Validation copies the layer and sub-soil type
 * into the data before collecting results. The log subject and appender are passed on to the data
 * as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Steentoets.Infrastructure;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
    [Serializable, XmlRoot("RevetmentAsphaltLayer", Namespace = "", IsNullable = false)]
    public class RevetmentAsphaltLayer : AbstractRevetmentLayer
    {

        public RevetmentAsphaltLayer()
            : base(typeof(RevetmentAsphaltData)) { }


        [XmlElement("AsphaltData")]
        public RevetmentAsphaltData AsphaltData
        {
            get { return LayerData as RevetmentAsphaltData; }
            set { LayerData = value; }
        }

        public double B
        {
            get { return AsphaltData.B; }
            set { AsphaltData.SetB(value); }
        }

        protected internal override IEnumerable<ValidationResult> Validation(double coverlayercode)
        {
            AsphaltData.LayerTypes = LayerType;
            AsphaltData.SubSoilType = SubSoilType;
            // Results come in order: the base layer checks, then the data checks, then this
            // layer's own attributes.
            var validationResult = base.Validation(coverlayercode).ToList();

            if (AsphaltData == null)
            {
                throw new NullReferenceException("Object GeoTextileData has a null reference!");
            }

            validationResult.AddRange(AsphaltData.Validation());

            validationResult.AddRange(Validator.Validate(this));

            return validationResult;
        }

        protected internal override void SetLogSubject(object value)
        {
            base.SetLogSubject(value);
            AsphaltData.LogSubject = value;
        }

        protected internal override void SetLogAppender(Action<LogMessage> value)
        {
            base.SetLogAppender(value);
            AsphaltData.LogAppender = value;
        }
    }
}
