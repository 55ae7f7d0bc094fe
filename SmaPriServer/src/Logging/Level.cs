namespace Jaf.Logging
{
    /// <summary>
    /// ログレベル: entries below the level set by EventLogLogger.SetLoggingLevel are dropped.
    /// </summary>
    public enum Level
    {
        TRACE,
        DEBUG,
        INFO,
        WARN,
        ERROR,
    }
}
