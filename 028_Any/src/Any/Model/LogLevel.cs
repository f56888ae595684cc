namespace Any.Model
{
    /// <summary>
    /// Levels of a log entry, lowest first. Some levels go by more than one name; None is the
    /// threshold that writes nothing.
    /// </summary>
    public enum LogLevel
    {
        Debug = 0,
        INFO = 1,
        Warning = 2,
        warn = Warning,
        Error = 3,
        ERROR = Error,
        Exception = Error,
        Failure = Error,
        Fatal = 4,
        FATAL = Fatal,
        Critical = Fatal,
        None = 5
    }
}
