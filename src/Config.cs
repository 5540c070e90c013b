/*
 * Holds the module's two report flags and its two message lists, read from and written to one JSON
 * file with System.Text.Json. Load turns a missing, unreadable or malformed file into a logged
 * warning and a null result, so callers must cope with null; Save rewrites the whole file,
 * indented.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Eco.Welbeto.Helpers;
using Eco.Welbeto.Timed.Entities;

namespace Eco.Welbeto.Timed
{
    /// <summary>
    /// The Timed Messages config file.
    /// </summary>
    public class Config
    {
        public enum Type
        {
            Scheduled,
            Timer
        }

        public bool ReportInConsole { get; set; }

        public bool ReportInLog { get; set; }

        /// <summary>
        /// Starting empty means a file that leaves this key out, such as "{}", still loads with a
        /// usable list.
        /// </summary>
        public List<TimerMessage> TimerMessages { get; set; } = new List<TimerMessage>();

        public List<ScheduledMessage> ScheduledMessages { get; set; } = new List<ScheduledMessage>();

        /// <summary>
        /// Reads the config file.
        /// </summary>
        /// <returns>The config, or null when the file is missing or unreadable.</returns>
        public static Config Load(string path)
        {
            try
            {
                return JsonSerializer.Deserialize<Config>(File.ReadAllText(path));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
            {
                Log.LogMe($"[WelbetoToolbox] {path}: {e.Message}", Log.LogType.Warning);
                return null;
            }
        }

        public void Save(string path)
        {
            File.WriteAllText(path, JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
