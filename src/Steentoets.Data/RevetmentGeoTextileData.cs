namespace Steentoets.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infrastructure;
    using Specification;
    using Specification.Validation;

    /// <summary>
    /// Part of <see cref="RevetmentGeoTextileLayer"/> with all data specific for geotextile data (sheets).
    /// </summary>
    [Serializable]
    public class RevetmentGeoTextileData : ILogAppender, ILogSubject
    {
        /// <value>The default invalid thickness value.</value>
        private const double DefaultInvalidThickness = double.MinValue;

        /// <value>The default hardcoded layer thickness value.</value>
        private const double DefaultThickness = 0.001;

        /// <value>The default invalid water discharge value.</value>
        private const double DefaultInvalidDischarge = double.MinValue;

        /// <value>The default hardcoded water discharge value.</value>
        private const double DefaultDischarge = 0.01;

        /// <value>The default invalid water pressure head value.</value>
        private const double DefaultInvalidPressureHeadDifference = double.MinValue;

        /// <value>The default hardcoded water pressure head value.</value>
        private const double DefaultPressureHeadDifference = 0.1;

        /// <value>The default invalid O90 value.</value>
        private const double DefaultInvalidO90 = double.MinValue;

        /// <value>The default hardcoded O90 value.</value>
        private const double DefaultO90 = 0.001;

        /// <summary>
        /// The anonymous action for logging.
        /// </summary>
        [NonSerialized]
        private Action<LogMessage> logAppender;

        /// <summary>
        /// The pressure head difference.
        /// </summary>
        private double h = double.MinValue;

        /// <summary>
        /// The O90.
        /// </summary>
        private double o90 = double.MinValue;

        /// <summary>
        /// The discharge.
        /// </summary>
        private double q = double.MinValue;

        /// <summary>
        /// The thickness.
        /// </summary>
        private double tg = double.MinValue;

        /// <summary>
        /// Gets or sets the layer type.
        /// </summary>
        /// <value>The layer type.</value>
        public LayerTypes LayerTypes { get; set; }

        /// <summary>
        /// Gets or sets the type of the sub soil.
        /// </summary>
        /// <value>The type of the sub soil.</value>
        public SubSoilType SubSoilType { get; set; }

        /// <summary>
        /// Gets or sets the thickness.
        /// </summary>
        /// <value>The thickness.</value>
        public double Thickness
        {
            get
            {
                return tg;
            }

            // The setter is private: values enter only through the Set methods, which map null and
            // invalid input to double.MinValue.
            private set
            {
                tg = value;
            }
        }

        /// <summary>
        /// Gets or sets the Q.
        /// </summary>
        /// <value>The Q.</value>
        public double Discharge
        {
            get
            {
                return q;
            }

            private set
            {
                q = value;
            }
        }

        /// <summary>
        /// Gets or sets the H.
        /// </summary>
        /// <value>The H.</value>
        public double PressureHeadDifference
        {
            get
            {
                return h;
            }

            private set
            {
                h = value;
            }
        }

        /// <summary>
        /// Gets or sets the O90.
        /// </summary>
        /// <value>The O90.</value>
        public double O90
        {
            get
            {
                return o90;
            }

            private set
            {
                o90 = value;
            }
        }

        /// <summary>
        /// Gets or sets the log appender.
        /// </summary>
        /// <value>
        /// The log appender.
        /// </value>
        public Action<LogMessage> LogAppender
        {
            get
            {
                return logAppender;
            }

            set
            {
                logAppender = value;
            }
        }

        /// <summary>
        /// The log subject for callback purposes.
        /// </summary>
        [NonSerialized]
        private object logSubject;

        /// <summary>
        /// Gets or sets the log subject for callback related to the Log-View.
        /// </summary>
        /// <value>
        /// The log subject.
        /// </value>
        public object LogSubject
        {
            get
            {
                // When no subject has been assigned, the data object itself serves as the log
                // subject, so this getter never returns null.
                if (logSubject == null)
                {
                    return this;
                }

                return logSubject;
            }

            set
            {
                logSubject = value;
            }
        }

        /// <summary>
        /// Sets the thickness of the geotextile.
        /// </summary>
        /// <param name="value">The new thickness.</param>
        public void SetThickness(double? value)
        {
            // Null and values flagged by InvalidValues both store double.MinValue, the same value
            // as DefaultInvalidThickness, which SetAndValidateGeoParameters treats as unset and
            // replaces with a default.
            if (!value.HasValue || InvalidValues.IsInvalidDoubleValue(value.Value))
            {
                Thickness = double.MinValue;
                return;
            }

            Thickness = value.Value;
        }

        /// <summary>
        /// Sets the water Q through the geotextile.
        /// </summary>
        /// <param name="value">The new discharge.</param>
        public void SetDischarge(double? value)
        {
            // Null or invalid input stores double.MinValue so that validation can substitute
            // DefaultDischarge.
            if (!value.HasValue || InvalidValues.IsInvalidDoubleValue(value.Value))
            {
                Discharge = double.MinValue;
                return;
            }

            Discharge = value.Value;
        }

        /// <summary>
        /// Sets the water pressure H through the geotextile.
        /// </summary>
        /// <param name="value">The new pressure head difference.</param>
        public void SetPressureHeadDifference(double? value)
        {
            // Null or invalid input stores double.MinValue so that validation can substitute the
            // default head difference.
            if (!value.HasValue || InvalidValues.IsInvalidDoubleValue(value.Value))
            {
                PressureHeadDifference = double.MinValue;
                return;
            }

            PressureHeadDifference = value.Value;
        }

        /// <summary>
        /// Sets the O90.
        /// </summary>
        /// <param name="value">The new O90.</param>
        public void SetO90(double? value)
        {
            // Null or invalid input stores double.MinValue; for the second layer validation then
            // substitutes DefaultO90.
            if (!value.HasValue || InvalidValues.IsInvalidDoubleValue(value.Value))
            {
                O90 = double.MinValue;
                return;
            }

            O90 = value.Value;
        }

        /// <summary>
        /// Validations this instance.
        /// </summary>
        /// <returns>Returns the validation instances.</returns>
        public IEnumerable<ValidationResult> Validation()
        {
            // Attribute validation runs on the values as entered. Defaults are filled in
            // afterwards, so a missing value still reaches the validator as double.MinValue.
            var validationResults = Validator.Validate(this).ToList();
            // This call changes the instance: unset values are replaced by defaults, so after
            // Validation the properties no longer hold double.MinValue.
            validationResults.AddRange(SetAndValidateDependentParameters());

            return validationResults;
        }

        /// <summary>
        /// Returns a <see cref="String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "geo textile data";
        }

        /// <summary>
        /// Sets the and validate dependend parameters.
        /// </summary>
        /// <returns>Returns validated dependend parameters.</returns>
        private IEnumerable<ValidationResult> SetAndValidateDependentParameters()
        {
            var results = new List<ValidationResult>();

            results.AddRange(SetAndValidateGeoParameters());

            return results;
        }

        /// <summary>
        /// Sets the and validate geo parameters.
        /// </summary>
        /// <returns>Returns validated geo parameters.</returns>
        private IEnumerable<ValidationResult> SetAndValidateGeoParameters()
        {
            var results = new List<ValidationResult>();

            // Defaults depend on LayerTypes, which the owning layer copies in before validating.
            // Any other layer type gets no defaults.
            switch (LayerTypes)
            {
                case LayerTypes.FirstGeotextielLayer:

                    // Exact equality holds here because unset values are always stored as exactly
                    // double.MinValue, never computed.
                    if (Discharge.Equals(DefaultInvalidDischarge))
                    {
                        // The message ID is recorded next to the default so the combined warning
                        // names each defaulted parameter; the _1 and _2 suffixes tell the two
                        // geotextile layers apart.
                        GeoMessage.AddMessageID("debiet_geo_1");
                        SetDischarge(DefaultDischarge);
                    }

                    if (PressureHeadDifference.Equals(DefaultInvalidPressureHeadDifference))
                    {
                        GeoMessage.AddMessageID("verval_geo_1");
                        SetPressureHeadDifference(DefaultPressureHeadDifference);
                    }

                    // Thickness is defaulted without adding a message ID.
                    if (Thickness.Equals(DefaultInvalidThickness))
                    {
                        SetThickness(DefaultThickness);
                    }

                    // For the first layer O90 is overwritten with DefaultO90 even when a valid
                    // value was entered, while the second layer keeps a valid entry.
                    SetO90(DefaultO90);
                    break;

                case LayerTypes.SecondGeotextielLayer:

                    if (Discharge.Equals(DefaultInvalidDischarge))
                    {
                        GeoMessage.AddMessageID("debiet_geo_2");
                        SetDischarge(DefaultDischarge);
                    }

                    if (PressureHeadDifference.Equals(DefaultInvalidPressureHeadDifference))
                    {
                        GeoMessage.AddMessageID("verval_geo_2");
                        SetPressureHeadDifference(DefaultPressureHeadDifference);
                    }

                    if (Thickness.Equals(DefaultInvalidThickness))
                    {
                        SetThickness(DefaultThickness);
                    }

                    if (O90.Equals(DefaultInvalidO90))
                    {
                        SetO90(DefaultO90);
                    }

                    break;
            }

            // Defaults are reported through GeoMessage, not through this list, which the shown
            // branches leave empty.
            return results;
        }
    }
}
