// Stand-in for the maker's common library: the local event log of the application.
using System;
using System.IO;

namespace Briretec.Common.Utils
{
    /// <summary>
    /// Appends events to a daily text log under the application's data folder
    /// (&lt;local application data&gt;/&lt;program data folder&gt;/Logs/yyyy-MM-dd.log).
    /// </summary>
    public static class MonLogUtils
    {
        private static readonly object Lock = new object();

        /// <summary>
        /// Folder that holds the log files.
        /// </summary>
        public static string LogFolderPath =>
            Path.Combine(MonFileUtils.GetFolderPathEx(Environment.SpecialFolder.LocalApplicationData),
                         Briretec.Mos.Core.Utils.MonMosUtils.PROGRAM_DATA_FOLDER, "Logs");

        /// <summary>
        /// Writes one line "time [type] source: message" to today's log file. A failure to write is swallowed,
        /// because logging must never break the caller (it is also called from the unhandled-error handlers).
        /// </summary>
        public static void AddEventToLog(string source, string message, MonLogEventType type)
        {
            var now = DateTime.Now;
            var line = $"{now:yyyy-MM-dd HH:mm:ss.fff} [{type}] {source}: {message}{Environment.NewLine}";
            try
            {
                lock (Lock)
                {
                    Directory.CreateDirectory(LogFolderPath);
                    File.AppendAllText(Path.Combine(LogFolderPath, $"{now:yyyy-MM-dd}.log"), line);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                System.Diagnostics.Trace.WriteLine(line);
            }
        }
    }
}
