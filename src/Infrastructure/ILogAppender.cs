using System;

namespace Steentoets.Infrastructure
{
    /// <summary>
    /// An object that logs through the appender that is set on it.
    /// </summary>
    public interface ILogAppender
    {
        Action<LogMessage> LogAppender { set; }
    }
}
