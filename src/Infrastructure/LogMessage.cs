/*
 * An immutable record of one logged message: its severity, the object it is about, and its text.
 * Because it is marked Serializable and Subject is typed object, binary serialization of a message
 * only succeeds when the subject is serializable too.
 */
using System;

namespace Steentoets.Infrastructure
{
    /// <summary>
    /// A message that is logged about a subject.
    /// </summary>
    [Serializable]
    public class LogMessage
    {
        public LogMessage(LogMessageType messageType, object subject, string description)
        {
            MessageType = messageType;
            Subject = subject;
            Description = description;
        }

        public LogMessageType MessageType { get; }

        public object Subject { get; }

        public string Description { get; }
    }
}
