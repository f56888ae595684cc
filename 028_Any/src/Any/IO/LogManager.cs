using System;
using System.IO;
using System.Text;
using Any.Helper;
using Any.Model;

namespace Any.IO
{
    /// <summary>
    /// Appends entries to "Logs/yyyy-MM-dd.log" under the site root. An entry is written only when
    /// its level is at or above GlobalContext.SysLogLevel (a LogLevel name; "None", empty or an
    /// unknown name writes nothing).
    /// </summary>
    public class LogManager : ILog
    {
        private static readonly object Sync = new object();

        public void Append(string log, LogLevel level)
        {
            LogLevel threshold;
            if (!Enum.TryParse(new GlobalContext().SysLogLevel, true, out threshold) || LogLevel.None == threshold || level < threshold)
            {
                return;
            }
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}", DateTime.Now, level, log, Environment.NewLine);
            lock (Sync)
            {
                IOHelper.DirectoryCreate("Logs/");
                File.AppendAllText(IOHelper.GetAbsolutePath(string.Format("Logs/{0:yyyy-MM-dd}.log", DateTime.Now)), line, Encoding.UTF8);
            }
        }
    }
}
