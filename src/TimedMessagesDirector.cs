using System;
using System.IO;
using System.Linq;
using System.Threading;
using Eco.Gameplay.Players;

namespace Eco.Welbeto.Timed
{
    /// <summary>
    /// Timed Messages module: what the server starts when it loads the mod.
    /// </summary>
    public class TimedMessagesDirector
    {
        public static Config Config;

        public static string ConfigPath = Path.Combine(AppContext.BaseDirectory, "Configs", "TimedMessages.json");

        private static Timer ticker;

        /// <summary>
        /// Loads the config, then ticks every few seconds.
        /// </summary>
        public void Initialize()
        {
            Load();
            ticker = new Timer(_ => Tick(DateTime.Now), null, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5));
        }

        /// <summary>
        /// Reads the config file, renames duplicate titles and starts the timer countdowns.
        /// </summary>
        public static void Load()
        {
            var config = Config.Load(ConfigPath);
            Helpers.ConfigsCouldNotLoad(config);
            Config = config;

            var messages = config.TimerMessages.Concat<object>(config.ScheduledMessages);
            if (Helpers.HasDuplicateTitles(messages))
            {
                Helpers.MakeTitlesUnique(messages);
            }

            config.TimerMessages.ForEach(timerMsg => timerMsg.Restart(DateTime.Now));
        }

        /// <summary>
        /// Announces the enabled messages that are due at now.
        /// </summary>
        public static void Tick(DateTime now)
        {
            var config = Config;

            foreach (var timerMsg in config.TimerMessages.ToArray())
            {
                if (timerMsg.Enabled && now >= timerMsg.NextAnnouncement)
                {
                    timerMsg.Restart(now);
                    Chat.BroadcastToAll(timerMsg.Message);
                    Helpers.ReportConsoleLog(timerMsg, null);
                }
            }

            foreach (var schedMsg in config.ScheduledMessages.ToArray())
            {
                // Once in its minute: ticks come a few seconds apart.
                if (schedMsg.Enabled && now.Hour == schedMsg.Hour && now.Minute == schedMsg.Minute
                    && now - schedMsg.LastAnnounced >= TimeSpan.FromMinutes(1))
                {
                    schedMsg.LastAnnounced = now;
                    Chat.BroadcastToAll(schedMsg.Message);
                    Helpers.ReportConsoleLog(null, schedMsg);
                }
            }
        }
    }
}
