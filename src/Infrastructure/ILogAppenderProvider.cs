using System;

namespace Steentoets.Infrastructure
{
    /// <summary>
    /// An object that asks its owner for the log appender when it logs.
    /// </summary>
    public interface ILogAppenderProvider
    {
        Func<Action<LogMessage>> LogAppenderProvider { set; }
    }
}
