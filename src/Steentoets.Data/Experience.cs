/*
 * Holds a set of experience ratings, each supplied as a nullable value that falls back to a
 * default when missing. The internal setters store a given value as is; on null they store Unknown
 * and report that default through LogAppender under LogSubject, while the public
 * maintenance-obligation setter falls back to Good without logging. Validation first applies the
 * maintenance-obligation rule, which overwrites most ratings when the obligation is Good, and only
 * then passes the object to Validator, so the validator checks the overwritten values. Ratings set
 * before Validation can therefore be replaced by it.
 */
using Steentoets.Infrastructure;
using Steentoets.Specification.Validation;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Steentoets.Data
{
    /// <summary>
    /// Implements ILogAppender through LogSubject and LogAppender, which the setters use for their
    /// default-value messages.
    /// </summary>
    public class Experience : ILogAppender
    {
        #region fields

        /// <summary>
        /// Optional override for the subject attached to log messages; while null, LogSubject
        /// yields this instance.
        /// </summary>
        private object logSubject;

        /// <summary>
        /// Fallbacks used by the internal setters when given null; all are Unknown, so a missing
        /// input is never recorded as a known rating.
        /// </summary>
        private const ExperienceRemainingTypes DefaultFilter = ExperienceRemainingTypes.Unknown;
        private const ExperienceRemainingTypes DefaultWashout = ExperienceRemainingTypes.Unknown;
        private const ExperienceRemainingTypes DefaultStroming = ExperienceRemainingTypes.Unknown;
        private const ExperienceRemainingTypes DefaultAfschuiving = ExperienceRemainingTypes.Unknown;
        private const ExperienceRemainingTypes DefaultPBA = ExperienceRemainingTypes.Unknown;

        private const ExperienceTransitionStructureTypes DefaultTransitionStructure = ExperienceTransitionStructureTypes.Unknown;
        private const ExperienceSpacerTypes DefaultSpacers = ExperienceSpacerTypes.Unknown;


        #endregion

        #region properties

        /// <summary>
        /// Unlike the other defaults, a missing maintenance obligation falls back to Good, which in
        /// turn makes ApplyMaintenanceObligationRules overwrite the other ratings.
        /// </summary>
        private const ExperienceRemainingTypes DefaultMaintenanceObligation = ExperienceRemainingTypes.Good;

        /// <summary>
        /// The initializers match the Default constants, so an instance whose setters are never
        /// called holds the same values as one whose setters received null, only without any log
        /// messages.
        /// </summary>
        public ExperienceRemainingTypes MaintenanceObligation { get; private set; } = ExperienceRemainingTypes.Good;
        public ExperienceRemainingTypes Filter { get; private set; } = ExperienceRemainingTypes.Unknown;
        public ExperienceRemainingTypes Washout { get; private set; } = ExperienceRemainingTypes.Unknown;
        public ExperienceRemainingTypes SlipCircleFailure { get; private set; } = ExperienceRemainingTypes.Unknown;
        public ExperienceRemainingTypes Flow { get; private set; } = ExperienceRemainingTypes.Unknown;
        public ExperienceRemainingTypes PBA { get; private set; } = ExperienceRemainingTypes.Unknown;
        public ExperienceTransitionStructureTypes TransitionStructure { get; private set; } = ExperienceTransitionStructureTypes.Unknown;

        public ExperienceSpacerTypes Spacers { get; private set; } = ExperienceSpacerTypes.Unknown;

        #endregion

        #region setters

        /// <summary>
        /// Public, unlike the other setters, and writes no log message when it falls back to the
        /// default.
        /// </summary>
        public void SetMaintenanceObligation(ExperienceRemainingTypes? value)
        {
            MaintenanceObligation = value ?? DefaultMaintenanceObligation;
        }

        internal void SetFilter(ExperienceRemainingTypes? value)
        {
            if (value == null)
            {
                Filter = DefaultFilter;
                // The resource text is formatted with the name of the stored value, for example
                // Unknown.
                LogAppender.LogInfo(LogSubject,string.Format(ResourceManager.GetResourceString("DefaultExperienceFilterValueIsSetID"), Filter.ToString()));
            }
            else
            {
                // The null check above guarantees a value here, so the cast cannot throw.
                Filter = (ExperienceRemainingTypes)value;
            }
        }

        internal void SetWashout(ExperienceRemainingTypes? value)
        {
            if (value == null)
            {
                Washout = DefaultWashout;
                LogAppender.LogInfo(LogSubject,string.Format(ResourceManager.GetResourceString("DefaultExperienceUitspoelingValueIsSetID"), Washout.ToString()));
            }
            else
            {
                Washout = (ExperienceRemainingTypes)value;
            }
        }

        internal void SetSlipCircleFailure(ExperienceRemainingTypes? value)
        {
            if (value == null)
            {
                SlipCircleFailure = DefaultAfschuiving;
                LogAppender.LogInfo(LogSubject,string.Format(ResourceManager.GetResourceString("DefaultExperienceAfschuivingValueIsSetID"), SlipCircleFailure.ToString()));
            }
            else
            {
                SlipCircleFailure = (ExperienceRemainingTypes)value;
            }
        }

        internal void SetFlow(ExperienceRemainingTypes? value)
        {
            if (value == null)
            {
                Flow = DefaultStroming;
                LogAppender.LogInfo(LogSubject,string.Format(ResourceManager.GetResourceString("DefaultExperienceStromingValueIsSetID"), Flow.ToString()));
            }
            else
            {
                Flow = (ExperienceRemainingTypes)value;
            }
        }

        internal void SetPBA(ExperienceRemainingTypes? value)
        {
            if (value == null)
            {
                PBA = DefaultPBA;
                // Formats Unknown directly, which is the same value as DefaultPBA just stored.
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultExperiencePBAValueIsSetID"), ExperienceRemainingTypes.Unknown.ToString()));
            }
            else
            {
                PBA = (ExperienceRemainingTypes)value;
            }
        }

        internal void SetTransitionStructure(ExperienceTransitionStructureTypes? value)
        {
            if (value == null)
            {
                TransitionStructure = DefaultTransitionStructure;
                LogAppender.LogInfo(LogSubject, string.Format(ResourceManager.GetResourceString("DefaultExperienceOvergangValueIsSetID"), TransitionStructure.ToString()));
            }
            else
            {
                TransitionStructure = (ExperienceTransitionStructureTypes)value;
            }
        }

        internal void SetSpacers(ExperienceSpacerTypes? value)
        {
            if (value == null)
            {
                Spacers = DefaultSpacers;
                LogAppender.LogInfo(LogSubject,string.Format(ResourceManager.GetResourceString("DefaultExperienceAfstandHoudersValueIsSetID"), Spacers.ToString()));
            }
            else
            {
                Spacers = (ExperienceSpacerTypes)value;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// The getter never returns null: with no subject assigned it returns this instance.
        /// </summary>
        public object LogSubject { get { return (logSubject == null) ? this : logSubject; } set { logSubject = value; } }
        /// <summary>
        /// Sink for the default-value messages written by the internal setters.
        /// </summary>
        public Action<LogMessage> LogAppender { get; set; }

        #region rules

        internal IEnumerable<ValidationResult> ApplyMaintenanceObligationRules(double coverlayerID)
        {
            var results = new List<ValidationResult>();

            // Only a Good obligation triggers the overrides; any other value leaves every rating
            // as set and returns the empty list.
            if (MaintenanceObligation != ExperienceRemainingTypes.Good)
            {
                return results;
            }

            // Filter and Washout are reset to Unknown while the next four ratings are forced to
            // Good; PBA is left as it was. For example, a Flow stored earlier by SetFlow becomes
            // Good here.
            Filter = ExperienceRemainingTypes.Unknown;

            Washout = ExperienceRemainingTypes.Unknown;

            SlipCircleFailure = ExperienceRemainingTypes.Good;

            Flow = ExperienceRemainingTypes.Good;

            TransitionStructure = ExperienceTransitionStructureTypes.Good;

            Spacers = ExperienceSpacerTypes.Good;

            // No rule adds a result, so the list is empty on both paths.
            return results;
        }

        #endregion

        internal IEnumerable<ValidationResult> Validation(double toplayerID)
        {
            var results = new List<ValidationResult>();
            // The rules run before Validator so that validation sees the values they overwrite;
            // swapping the two calls would validate the caller's original ratings instead.
            results.AddRange(SetAndValidateParameters(toplayerID));
            // The validator's results are materialized with ToList before being appended after the
            // rule results.
            results.AddRange(Validator.Validate(this, null).ToList());
            return results;
        }

        private IEnumerable<ValidationResult> SetAndValidateParameters(double toplayerID)
        {
            // The maintenance-obligation rule is the only parameter step, and the layer id is
            // passed straight through to it.
            return ApplyMaintenanceObligationRules(toplayerID);
        }

        #endregion
    }
}
