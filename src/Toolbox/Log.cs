using System;
using System.IO;

namespace Eco.Welbeto.Helpers
{
    /// <summary>
    /// The Welbeto toolbox log file, beside the running program.
    /// </summary>
    public static class Log
    {
        public enum LogType
        {
            Info,
            Warning
        }

        public static readonly string LogPath = Path.Combine(AppContext.BaseDirectory, "Logs", "WelbetoToolbox.log");

        /// <summary>
        /// Appends one line to the log file.
        /// </summary>
        public static void LogMe(string msg, LogType type = LogType.Info)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LogPath));
            File.AppendAllText(LogPath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{type}] {msg}{Environment.NewLine}");
        }
    }
}
