using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Steentoets.Infrastructure;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
    /// <summary>
    /// Defines a result of a calculation, consisting of log messages and data result
    /// </summary>
    [Serializable]
    [XmlRoot("CalculationResult", Namespace = "", IsNullable = false)]
    public class CalculationResult
    {
        #region Private properties

        /// <summary>
        /// One lock object shared by every instance, so AddCrossSectionResults calls on different
        /// results also wait for each other. No other member takes this lock.
        /// </summary>
        private static readonly object sync = new object();
        /// <summary>
        /// Keyed by the result's Tag, or by its Subject when there is no Tag. Lookups use the key's
        /// Equals and GetHashCode, so a subject finds its entries only if it matches the key stored
        /// here.
        /// </summary>
        private readonly IDictionary<object, IList<ValidationResult>> validationResults;
        private readonly IList<LogMessage> logMessages;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Defines a result of a calculation, consisting of log messages and data result
        /// </summary>
        public CalculationResult()
        {
            // Local time, taken once when the result is created.
            TimeStamp = DateTime.Now;
            validationResults = new Dictionary<object, IList<ValidationResult>>();
            CrossSectionResults = new Dictionary<RevetmentCrossSectionInfo, IEnumerable<RevetmentSegmentResult>>();
            logMessages = new List<LogMessage>();
        }

        #endregion

        /// <summary>
        /// Gets the moment this result was created
        /// </summary>
        public DateTime TimeStamp { get; private set; }

        #region Interface ICalculationResult

        /// <summary>
        /// Gets the validation messages of this calculation
        /// </summary>
        [ComVisible(false)]
        public IEnumerable<ValidationResult> AllValidationResults
        {
            get
            {
                // Evaluated lazily. Enumerating it sees later additions, and adding while
                // enumerating throws InvalidOperationException.
                return validationResults.SelectMany(kvp => kvp.Value);
            }
        }

        [ComVisible(false)]
        public IEnumerable<RevetmentSegmentResult> AllRevetmentSegmentResults
        {
            get
            {
                return CrossSectionResults.SelectMany(kvp => kvp.Value);
            }
        }

        [ComVisible(false)]
        public IDictionary<RevetmentCrossSectionInfo, IEnumerable<RevetmentSegmentResult>> CrossSectionResults { get; private set; }

        #endregion

        /// <summary>
        /// Removes all the results.
        /// </summary>
        public void ClearDictionaries()
        {
            CrossSectionResults.Clear();
            validationResults.Clear();
            logMessages.Clear();
        }

        #region Interface IValidationResulter

        /// <summary>
        /// Adds a validation result
        /// </summary>
        [ComVisible(false)]
        public void AddValidationResults(IEnumerable<ValidationResult> validation)
        {
            foreach (ValidationResult result in validation)
            {
                // A Tag takes precedence, so a result with a Tag is filed under that Tag and is
                // not found when querying by its Subject.
                var subject = result.Tag ?? result.Subject;
                if (subject == null)
                {
                    // Results earlier in the sequence have already been stored when this throws;
                    // nothing is rolled back.
                    throw new ArgumentException("The list of validation results contains elements without a subject. This is not allowed.");
                }

                if (!validationResults.ContainsKey(subject))
                {
                    validationResults.Add(subject, new List<ValidationResult>());
                }

                (validationResults[subject]).Add(result);
            }
        }

        /// <summary>
        /// Gets the validation messages count for a given subject
        /// </summary>
        /// <param name="subject">
        /// The subject
        /// </param>
        /// <returns>The count of the validation messages</returns>
        public int ValidationResultsCount(SubArea subject)
        {
            int ct = 0;
            // Zero when the subject has no entry at all.
            if (validationResults.ContainsKey(subject))
            {
                ct = (validationResults[subject]).Count;
            }

            return ct;
        }

        /// <summary>
        /// Gets the validation messages count for a given subject.
        /// </summary>
        /// <param name="subject">
        /// The subject
        /// </param>
        /// <returns>The count of the validation messages</returns>
        public int ValidationResultsCount(RevetmentCrossSectionInfo subject)
        {
            int ct = 0;
            if (validationResults.ContainsKey(subject))
            {
                ct = (validationResults[subject]).Count;
            }

            return ct;
        }

        /// <summary>
        /// Gets the validation messages count for a given subject
        /// </summary>
        /// <param name="subject">
        /// The subject
        /// </param>
        /// <returns>The count of the validation messages</returns>
        public int ValidationResultsCount(RevetmentSegment subject)
        {
            int ct = 0;
            if (validationResults.ContainsKey(subject))
            {
                ct = (validationResults[subject]).Count;
            }

            return ct;
        }

        /// <summary>
        /// Gets the validation messages for a given subject
        /// </summary>
        /// <param name="subject">
        /// The subject for which the result should be returned
        /// </param>
        /// <returns>An <see cref="IEnumerable{ValidationResult}"/></returns>
        [ComVisible(false)]
        public IEnumerable<ValidationResult> GetValidationResults(SubArea subject)
        {
            List<ValidationResult> validationResult = new List<ValidationResult>();
            // Returns a fresh list, so callers can change it without affecting the stored results.
            var ct = ValidationResultsCount(subject);
            for (var i = 0; i < ct; ++i)
            {
                validationResult.Add(GetValidationResult(subject, i));
            }

            return validationResult;
        }

        /// <summary>
        /// Gets the validation messages for a given subject
        /// </summary>
        /// <param name="subject">
        /// The subject for which the result should be returned
        /// </param>
        /// <returns>An <see cref="IEnumerable{ValidationResult}"/></returns>
        [ComVisible(false)]
        public IEnumerable<ValidationResult> GetValidationResults(RevetmentCrossSectionInfo subject)
        {
            var validationResult = new List<ValidationResult>();
            var validationResultsCount = ValidationResultsCount(subject);
            for (var messageIndex = 0; messageIndex < validationResultsCount; ++messageIndex)
            {
                validationResult.Add(GetValidationResult(subject, messageIndex));
            }

            return validationResult;
        }

        /// <summary>
        /// Gets the validation messages for a given subject
        /// </summary>
        /// <param name="subject">
        /// The subject for which the result should be returned
        /// </param>
        /// <returns>An <see cref="IEnumerable{ValidationResult}"/></returns>
        [ComVisible(false)]
        public IEnumerable<ValidationResult> GetValidationResults(RevetmentSegment subject)
        {
            var validationResult = new List<ValidationResult>();
            var validationResultsCount = ValidationResultsCount(subject);
            for (var messageIndex = 0; messageIndex < validationResultsCount; ++messageIndex)
            {
                validationResult.Add(GetValidationResult(subject, messageIndex));
            }

            return validationResult;
        }

        #endregion

        /// <summary>
        /// Gets the log messages for a given subject
        /// </summary>
        /// <param name="subject">
        /// The subject
        /// </param>
        /// <param name="logMessageType">
        /// The type of the message to return
        /// </param>
        /// <returns>An <see cref="IEnumerable{LogMessage}"/></returns>
        [ComVisible(false)]
        public IEnumerable<LogMessage> GetLogMessagesRevetmentSegment(RevetmentSegment subject, LogMessageType logMessageType)
        {
            var aggregatedMessages = new List<LogMessage>();

            int logMessageCount = logMessages.Count;
            for(int i = 0; i < logMessageCount; i++)
            {
                var msg = logMessages.ElementAt(i);
                object logSubject = msg.Subject;
                // Messages attached to a wrapper are matched by the object the wrapper exposes as
                // LogSubject.
                if (logSubject is ILogSubject)
                {
                    logSubject = (logSubject as ILogSubject).LogSubject;
                }

                // The comparison is typed as object, so this is reference equality. It is not the
                // Equals that the dictionary lookups use.
                if (logSubject == subject && logMessageType == msg.MessageType)
                {
                    aggregatedMessages.Add(msg);
                }
            }
            return aggregatedMessages;
        }

        /// <summary>
        /// Determines whether [contains] [the specified subject].
        /// </summary>
        /// <param name="subject">The subject.</param>
        /// <returns>
        ///   <c>true</c> if [contains] [the specified subject]; otherwise, <c>false</c>.
        /// </returns>
        [ComVisible(false)]
        public bool ContainsValidationResultFor<T>(T subject)
        {
            // The subject is used as a dictionary key, so a null subject throws
            // ArgumentNullException. Only Error entries count.
            if (validationResults.ContainsKey(subject))
            {
                return validationResults[subject].Any(item => item.MessageType == ValidationResultType.Error);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether [contains] [the specified subject].
        /// </summary>
        /// <param name="subject">The subject.</param>
        /// <returns>
        ///   <c>true</c> if [contains] [the specified subject]; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsValidationResultFor(RevetmentCrossSectionInfo subject)
        {
            if (subject == null)
            {
                return false;
            }

            // Any entry under the cross section itself counts, whatever its type. For its
            // segments, only Error entries count.
            if (validationResults.ContainsKey(subject))
            {
                return true;
            }

            foreach (RevetmentSegment segment in subject.RevetmentSegments)
            {
                if (validationResults.ContainsKey(segment))
                {
                    if (validationResults[segment].Any(msg => msg.MessageType == ValidationResultType.Error))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether [contains] [the specified subject].
        /// </summary>
        /// <param name="subject">The subject.</param>
        /// <returns>
        ///   <c>true</c> if [contains] [the specified subject]; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsValidationResultFor(RevetmentSegment subject)
        {
            // Error log messages are checked only when the segment also has a validation entry. A
            // segment with only error log messages and no validation entry gives false.
            if (validationResults.ContainsKey(subject))
            {
                var validationMessages = validationResults[subject].ToList();
                var logMessagesSegment = GetLogMessagesRevetmentSegment(subject, LogMessageType.Error).ToList();
                return validationMessages.Any(msg => msg.MessageType == ValidationResultType.Error) ||
                       logMessagesSegment.Any(msg => msg.MessageType == LogMessageType.Error);
            }

            return false;
        }

        /// <summary>
        /// Gets the cross section result of the calculation
        /// </summary>
        [ComVisible(false)]
        public IEnumerable<RevetmentSegmentResult> GetCrossSectionResults(RevetmentCrossSectionInfo crossSection)
        {
            var validCrossSectionResults = new List<RevetmentSegmentResult>();

            // A null cross section gives an empty list rather than throwing.
            if (crossSection == null)
            {
                return validCrossSectionResults;
            }

            if (!CrossSectionResults.ContainsKey(crossSection))
            {
                // No stored results: each segment gets an empty result that carries only its
                // messages.
                foreach (RevetmentSegment segment in crossSection.RevetmentSegments)
                {
                    var segmentResult = new RevetmentSegmentResult(segment);
                    FilterLoggingMessage(segmentResult);
                    validCrossSectionResults.Add(segmentResult);
                }
                return validCrossSectionResults;
            }

            var results = new List<RevetmentSegmentResult>();

            foreach (RevetmentSegmentResult result in CrossSectionResults[crossSection])
            {
                RevetmentSegment segment = result.RevetmentSegment;
                // A segment with a validation error gets an empty result in place of its stored
                // one, so no calculated values are shown for it.
                var newResult = validationResults.ContainsKey(segment) && validationResults[segment].Any(msg => msg.MessageType == ValidationResultType.Error) ? new RevetmentSegmentResult(segment) : result;

                // The stored instance itself is passed on, not a copy, so the messages are added
                // to the object kept in CrossSectionResults.
                FilterLoggingMessage(newResult);

                results.Add(newResult);
            }

            return results;
        }

        /// <summary>
        /// Gets the segment result of the calculation
        /// </summary>
        public RevetmentSegmentResult GetRevetmentSegmentResult(RevetmentCrossSectionInfo subject, RevetmentSegment segment)
        {
            var result = new RevetmentSegmentResult(segment);
            // Validation problems take precedence. That result carries only the validation results
            // and does not go through FilterLoggingMessage.
            if (ContainsValidationResultFor(segment))
            {
                result.ValidationResults = GetValidationResults(segment).ToList();
            }
            else if (ContainsRevetmentSegmentResultFor(subject, segment))
            {
                // Only the first stored result for the segment is used.
                foreach (RevetmentSegmentResult segmentResult in CrossSectionResults[subject].Where(item => segment == item.RevetmentSegment))
                {
                    result = segmentResult;
                    FilterLoggingMessage(result);
                    break;
                }
            }

            // Neither a validation problem nor a stored result: an empty result for the segment.
            return result;
        }

        /// <summary>
        /// Gets the count of the revetment segment info results
        /// </summary>
        /// <returns>The count</returns>
        public int RevetmentSegmentInfoCount()
        {
            // Counts cross sections that have stored results, not individual segments.
            return CrossSectionResults.Count;
        }

        /// <summary>
        /// Determines whether [contains] [the specified key].
        /// </summary>
        /// <param name="subject">The subject.</param>
        /// <returns>
        ///   <c>true</c> if [contains] [the specified key]; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsRevetmentSegmentInfoResultFor(RevetmentCrossSectionInfo subject)
        {
            // Null is checked first because ContainsKey throws on a null key.
            return (subject != null) && CrossSectionResults.ContainsKey(subject);
        }

        /// <summary>
        /// Determines whether [contains] a <see cref="RevetmentSegment"/> with the specified segment.
        /// </summary>
        /// <param name="subject">
        /// The subject.
        /// </param>
        /// <param name="segment">
        /// The segment.
        /// </param>
        /// <returns>
        ///   <c>true</c> if [contains] [the specified segment]; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsRevetmentSegmentResultFor(RevetmentCrossSectionInfo subject, RevetmentSegment segment)
        {
            var contains = false;
            if (ContainsRevetmentSegmentInfoResultFor(subject) && CrossSectionResults[subject].Any(result => result.RevetmentSegment == segment))
            {
                contains = true;
            }

            return contains;
        }

        /// <summary>
        /// Adds a crossSectionResults for a given cross-section.
        /// </summary>
        /// <param name="crossSection">The cross-section that will contain the results.</param>
        /// <param name="results">The results for the cross section.</param>
        public void AddCrossSectionResults(RevetmentCrossSectionInfo crossSection, IEnumerable<RevetmentSegmentResult> results)
        {
            lock (sync)
            {
                HashSet<RevetmentSegmentResult> result = null;
                // The first add for a cross section creates a HashSet, so later adds merge into it
                // and an equal result is not stored twice.
                if (!CrossSectionResults.ContainsKey(crossSection))
                {
                    result = new HashSet<RevetmentSegmentResult>();
                    CrossSectionResults.Add(crossSection, result);
                }

                // The cast holds only while every value was added through this method. A value of
                // another type added directly through the public dictionary throws
                // InvalidCastException here.
                result = result ?? (HashSet<RevetmentSegmentResult>)CrossSectionResults[crossSection];
                foreach (RevetmentSegmentResult res in results)
                {
                    result.Add(res);
                }
            }
        }

        public void AddLogInfo(LogMessage message)
        {
            // A message is dropped when one with the same subject already exists and either
            // trimmed description contains the other. For example, with "abc" stored, both "ab"
            // and "abcd" are dropped.
            if (logMessages.Where(m => m.Subject == message.Subject && (m.Description.Trim().Contains(message.Description.Trim()) || message.Description.Trim().Contains(m.Description.Trim()))).Any())
            {
                return;
            }

            logMessages.Add(message);
        }

        public void RemoveMessageIfErrors(RevetmentSegmentResult result, string message)
        {
            // Nothing is removed when the result has no errors and a known block revetment type.
            // An Unknown type triggers removal even without errors.
            if (result.Count(LogMessageType.Error) == 0 && result.BlockRevetmentType != BlockRevetmentType.Unknown)
            {
                return;
            }

            // The message is removed from the Warning messages when there are any, otherwise from
            // Info. The Error messages are never touched.
            LogMessageType type = LogMessageType.Info;
            if (result.Count(LogMessageType.Warning) > 0)
            {
                type = LogMessageType.Warning;
            }
            else if (result.Count(LogMessageType.Info) > 0)
            {
                type = LogMessageType.Info;
            }

            result.RemoveMessage(type, message);
        }

        #region Private methods

        /// <summary>
        /// Gets the validation message.
        /// </summary>
        /// <param name="subject">
        /// The subject.
        /// </param>
        /// <param name="messageIndex">
        /// The message index.
        /// </param>
        /// <returns>An <see cref="ValidationResult"/></returns>        
        private ValidationResult GetValidationResult(SubArea subject, int messageIndex)
        {
            if (!validationResults.ContainsKey(subject))
            {
                return null;
            }

            // The index must be below ValidationResultsCount for the subject. The
            // GetValidationResults loops keep to that range.
            return validationResults[subject].ElementAt(messageIndex);
        }

        /// <summary>
        /// Gets the validation message.
        /// </summary>
        /// <param name="subject">
        /// The subject.
        /// </param>
        /// <param name="messageIndex">
        /// The message index.
        /// </param>
        /// <returns>An <see cref="ValidationResult"/></returns>        
        private ValidationResult GetValidationResult(RevetmentCrossSectionInfo subject, int messageIndex)
        {
            if (!validationResults.ContainsKey(subject))
            {
                return null;
            }

            return validationResults[subject].ElementAt(messageIndex);
        }

        /// <summary>
        /// Gets the validation message.
        /// </summary>
        /// <param name="subject">
        /// The subject.
        /// </param>
        /// <param name="messageIndex">
        /// The message index.
        /// </param>
        /// <returns>An <see cref="ValidationResult"/></returns>        
        private ValidationResult GetValidationResult(RevetmentSegment subject, int messageIndex)
        {
            if (!validationResults.ContainsKey(subject))
            {
                return null;
            }

            return validationResults[subject].ElementAt(messageIndex);
        }

        private IEnumerable<LogMessage> GetValidationMessagesOfType(RevetmentSegment segment, ValidationResultType type)
        {
            var msgs = new List<LogMessage>();
            if (!validationResults.ContainsKey(segment))
            {
                return msgs;
            }

            var items = validationResults[segment].Where(msg => msg.MessageType == type).ToList();
            // The switch below runs per item, but type is fixed for the call, so every message
            // gets the same mapped type. An unlisted type keeps the default value.
            var logMessageType = default(LogMessageType);
            foreach (var item in items)
            {
                switch (type)
                {
                    case ValidationResultType.Error:
                        logMessageType = LogMessageType.Error;
                        break;
                    case ValidationResultType.Warning:
                        logMessageType = LogMessageType.Warning;
                        break;
                    case ValidationResultType.Info:
                        logMessageType = LogMessageType.Info;
                        break;
                }

                // A text contained in a description already collected is skipped. This removes
                // repeats across entries for the same segment.
                if (!msgs.Any(logitem => logitem.Description.Contains(item.Text)))
                {
                    msgs.Add(new LogMessage(logMessageType, segment, item.Text));
                }
            }

            return msgs;
        }

        private void FilterLoggingMessage(RevetmentSegmentResult result)
        {
            // A null result is ignored rather than throwing.
            if (result == null)
            {
                return;
            }

            // Errors, then warnings, then infos. Each type is added from the log messages first
            // and then from the validation results.
            result.AddLogMessages(GetLogMessagesRevetmentSegment(result.RevetmentSegment, LogMessageType.Error).ToList(), LogMessageType.Error);
            result.AddLogMessages(GetValidationMessagesOfType(result.RevetmentSegment, ValidationResultType.Error), LogMessageType.Error);

            result.AddLogMessages(GetLogMessagesRevetmentSegment(result.RevetmentSegment, LogMessageType.Warning).ToList(), LogMessageType.Warning);
            result.AddLogMessages(GetValidationMessagesOfType(result.RevetmentSegment, ValidationResultType.Warning), LogMessageType.Warning);

            result.AddLogMessages(GetLogMessagesRevetmentSegment(result.RevetmentSegment, LogMessageType.Info).ToList(), LogMessageType.Info);
            result.AddLogMessages(GetValidationMessagesOfType(result.RevetmentSegment, ValidationResultType.Info), LogMessageType.Info);
            // This must run after all the adds so the message to remove is already present.
            RemoveMessageIfErrors(result, Steentoets.Infrastructure.ResourceManager.GetResourceString("WarningToetsOpmaatZorgPlichtID"));
        }

        #endregion
    }
}
