using Any.Model;

namespace Any.IO
{
    /// <summary>
    /// Writes entries to the site's log.
    /// </summary>
    public interface ILog
    {
        void Append(string log, LogLevel level);
    }
}
