using System;

namespace Eco.Welbeto.Helpers
{
    /// <summary>
    /// Welbeto text helpers: localization and console lines.
    /// </summary>
    public static class Textual
    {
        /// <summary>
        /// Localizes a text. No translation tables exist, so the text stays as it is.
        /// </summary>
        public static string LocalizeStr(string text)
        {
            return text;
        }

        /// <summary>
        /// Localizes a format text, then fills in its arguments.
        /// </summary>
        public static string LocalizeFormat(string format, params object[] args)
        {
            return string.Format(LocalizeStr(format), args);
        }

        /// <summary>
        /// Writes a console line, with the toolbox tag in front if asked, and to the log if asked.
        /// </summary>
        public static void WriteLine(bool tagged, string msg, bool log)
        {
            Console.WriteLine(tagged ? $"[WelbetoToolbox] {msg}" : msg);

            if (log)
            {
                Log.LogMe(msg);
            }
        }

        /// <summary>
        /// Writes a coloured console line, and to the log with the given type if asked.
        /// </summary>
        public static void WriteLine(ConsoleColor color, string msg, bool log, Log.LogType type)
        {
            Console.ForegroundColor = color;
            Console.WriteLine(msg);
            Console.ResetColor();

            if (log)
            {
                Log.LogMe(msg, type);
            }
        }

        /// <summary>
        /// Trims stray spaces from chat input.
        /// </summary>
        public static string TrimName(this string name)
        {
            return name.Trim();
        }
    }
}
