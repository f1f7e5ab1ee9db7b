/*
 * Wraps the three severities of LogMessageType in extension methods on an appender delegate, so
 * callers can write appender.LogWarning(subject, text). Each public method only fixes the severity
 * and passes on to Log, which builds the LogMessage and hands it to the appender.
 */
using System;

namespace Steentoets.Infrastructure
{
    /// <summary>
    /// Logs through an appender; an appender that is not set yet (null) logs nothing.
    /// </summary>
    public static class LogAppenderExtensions
    {
        public static void LogInfo(this Action<LogMessage> logAppender, object subject, string message)
        {
            Log(logAppender, LogMessageType.Info, subject, message);
        }

        public static void LogWarning(this Action<LogMessage> logAppender, object subject, string message)
        {
            Log(logAppender, LogMessageType.Warning, subject, message);
        }

        public static void LogError(this Action<LogMessage> logAppender, object subject, string message)
        {
            Log(logAppender, LogMessageType.Error, subject, message);
        }

        /// <summary>
        /// The one place where a LogMessage is built and handed to the appender.
        /// </summary>
        private static void Log(Action<LogMessage> logAppender, LogMessageType type, object subject, string message)
        {
            // The null check lets objects log before an appender is assigned, and after
            // deserialization has left a NonSerialized appender field null.
            if (logAppender != null)
            {
                logAppender(new LogMessage(type, subject, message));
            }
        }
    }
}
