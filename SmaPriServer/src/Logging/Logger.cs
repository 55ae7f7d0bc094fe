/*
 * Named logger that passes each call to EventLogLogger.Write with its level and name, so level
 * filtering and the event log write both happen there and nothing is buffered here.
 */
using System;

namespace Jaf.Logging
{
    /// <summary>
    /// ロガー: writes each entry to the event log through EventLogLogger.
    /// </summary>
    public class Logger
    {
        private readonly string _name;

        public Logger(string name)
        {
            _name = name;
        }

        public void Trace(object message)
        {
            EventLogLogger.Write(Level.TRACE, _name, message);
        }

        public void Debug(object message)
        {
            EventLogLogger.Write(Level.DEBUG, _name, message);
        }

        public void Info(object message)
        {
            EventLogLogger.Write(Level.INFO, _name, message);
        }

        public void Warn(object message)
        {
            EventLogLogger.Write(Level.WARN, _name, message);
        }

        public void Error(object message)
        {
            EventLogLogger.Write(Level.ERROR, _name, message);
        }

        /// <summary>
        /// The exception's ToString output, stack trace included, follows the message on a new
        /// line.
        /// </summary>
        public void Error(Exception ex, string message)
        {
            EventLogLogger.Write(Level.ERROR, _name, message + Environment.NewLine + ex);
        }
    }
}
