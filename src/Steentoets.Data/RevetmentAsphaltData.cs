/*
 * Holds the asphalt layer's thickness B together with its layer and sub-soil type, and supports
 * logging and validation. SetB substitutes a default of 0.0 for a null or invalid value and logs
 * that choice through LogAppender, so an appender must be assigned before such a value arrives.
 * Validation runs the attribute-based Validator on this object and appends the dependent checks,
 * which yield no results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steentoets.Infrastructure;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
    public class RevetmentAsphaltData : ILogAppender, ILogSubject
    {
        [NonSerialized]
        private Action<LogMessage> logAppender;

        private const double DefaultThickness = 0.0;

        [NonSerialized]
        private object logSubject;

        public LayerTypes LayerTypes { get; set; }

        public SubSoilType SubSoilType { get; set; }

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
        /// Falls back to this object when no subject was assigned, so log messages always name a
        /// source.
        /// </summary>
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
            set
            {
                logSubject = value;
            }
        }

        public double B { get; private set; }

        public void SetB(double? value)
        {
            // Null or invalid input gives B = 0.0 plus an info message carrying that value. Any
            // other number, including a negative one, is stored as is.
            if (value == null || InvalidValues.IsInvalidDoubleValue(value.Value))
            {
                B = DefaultThickness;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultSandAsphaltThickenssValueIsSetID"), B));
            }
            else
            {
                B = value.Value;
            }
        }

        private IEnumerable<ValidationResult> SetAndValidateDependentParameters()
        {
            return new List<ValidationResult>();
        }

        public IEnumerable<ValidationResult> Validation()
        {
            var validations = Validator.Validate(this).ToList();
            validations.AddRange(SetAndValidateDependentParameters());
            return validations;
        }

        public override string ToString()
        {
            return "asphalt data";
        }
    }
}
