namespace Steentoets.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using Infrastructure;
    using Specification.Validation;

    /// <summary>
    /// Class for managing geo textile layer (sheets).
    /// </summary>
    [Serializable]
    [XmlRoot("RevetmentGeoTextileLayer", Namespace = "", IsNullable = false)]
    public class RevetmentGeoTextileLayer : AbstractRevetmentLayer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RevetmentGeoTextileLayer"/> class.
        /// </summary>
        /// <remarks>Default constructor is used for xml (de)serialization and default access. Hence the LayerData is assured not to be null.</remarks>
        public RevetmentGeoTextileLayer()
            : base(typeof(RevetmentGeoTextileData))
        {
        }

        /// <summary>
        /// Gets or sets the geo textile data.
        /// </summary>
        /// <value>The geo textile data.</value>
        [XmlElement("GeoTextileData")]
        public RevetmentGeoTextileData GeoTextileData
        {
            get
            {
                // The as-cast yields null if LayerData holds an object of another type or null.
                return LayerData as RevetmentGeoTextileData;
            }

            set
            {
                LayerData = value;
            }
        }

        /// <summary>
        /// Validations the specified revetment data.
        /// </summary>
        /// <param name="coverlayercode">The cover layer code.</param>
        /// <returns>Returns validated revetment.</returns>
        /// <exception cref="System.NullReferenceException">GeoTextileData</exception>
        protected internal override IEnumerable<ValidationResult> Validation(double coverlayercode)
        {
            // The data's default substitution switches on LayerTypes, so the layer's type and
            // subsoil type must be copied in before it validates.
            GeoTextileData.LayerTypes = LayerType;
            GeoTextileData.SubSoilType = SubSoilType;

            var validationResults = base.Validation(coverlayercode).ToList();

            if (GeoTextileData == null)
            {
                throw new NullReferenceException("Object GeoTextileData has a null reference!");
            }

            // This fills unset geotextile values with defaults and records message IDs in
            // GeoMessage, so it changes the data as well as checking it.
            validationResults.AddRange(GeoTextileData.Validation());

            validationResults.AddRange(Validator.Validate(this));

            return validationResults;
        }

        /// <summary>
        /// Sets the log subject for this layer and its children.
        /// </summary>
        /// <param name="value">The new log subject.</param>
        protected internal override void SetLogSubject(object value)
        {
            base.SetLogSubject(value);
            // Forward to the data so its log messages carry the same subject as the layer.
            GeoTextileData.LogSubject = value;
        }

        /// <summary>
        /// Sets the log appender to this layer and its children.
        /// </summary>
        /// <param name="value">The new log appender.</param>
        protected internal override void SetLogAppender(Action<LogMessage> value)
        {
            base.SetLogAppender(value);
            GeoTextileData.LogAppender = value;
        }
    }
}
