using System;
using System.Diagnostics;

namespace Jaf.Logging
{
    /// <summary>
    /// イベントログ出力: one event log source for the whole process.
    /// </summary>
    public static class EventLogLogger
    {
        private static Level _level = Level.INFO;

        /// <summary>
        /// イベントソース
        /// </summary>
        public static string Source = SmaPriLib.Properties.SmaPriResources.ServiceName;

        /// <summary>
        /// アプリケーション名: put before each entry when set.
        /// </summary>
        public static string Application;

        public static void SetLoggingLevel(Level level)
        {
            _level = level;
        }

        internal static void Write(Level level, string name, object message)
        {
            if (level < _level)
            {
                return;
            }
            string text = (Application == null ? "" : "[" + Application + "] ") + level + " " + name + ": " + message;
            EventLogEntryType type = level == Level.ERROR ? EventLogEntryType.Error
                : level == Level.WARN ? EventLogEntryType.Warning : EventLogEntryType.Information;
            try
            {
                EventLog.WriteEntry(Source, text, type);
            }
            catch (Exception)
            {
                // An account that may not write the event log (or create its source) loses the
                // entry; the caller goes on.
            }
        }
    }
}
