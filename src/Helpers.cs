#nullable enable

namespace Eco.Welbeto.Timed
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Eco.Gameplay.Players;
    using Eco.Welbeto.Helpers;
    using Eco.Welbeto.Interfaces;
    using Eco.Welbeto.Timed.Entities;

    /// <summary>
    /// Helpers: Utilized Welbeto helpers to simplify their functionality into easier to 
    /// manage code blocks, and provide additional functionality if needed.
    /// </summary>
    internal class Helpers
    {
        #region VALIDTIONS
        /// <summary>
        /// If required configs are empty, the module will not load
        /// </summary>
        /// <param name="config">Config.</param>
        public static void ConfigsCouldNotLoad(Config config)
        {
            if (config != null)
            {
                return;
            }
            var devMsg = $"[WelbetoToolbox] Timed Messages configuration files could not be loaded. See log for details, server will now close.";
            Log.LogMe(devMsg);

            // Red text marks the fatal message. The colour is reset before the process is killed.
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine();

            Console.WriteLine(devMsg);
            System.Threading.Thread.Sleep(3000);

            Console.ResetColor();
            // Only reached when config is null. The message is written to the log and console
            // first, and the 3 second pause keeps it on screen before FailFast ends the process
            // without running finally blocks or shutdown handlers.
            Environment.FailFast(null);
        }

        /// <summary>
        /// Verifies the module lists contain messages.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <returns>The msg list empty.</returns>
        public static bool ModuleMsgListEmpty(Config.Type type)
        {
            if (type == Config.Type.Scheduled)
            {
                return TimedMessagesDirector.Config.ScheduledMessages == null ||
                    TimedMessagesDirector.Config.ScheduledMessages.Count <= 0;
            }
            else if (type == Config.Type.Timer)
            {
                return TimedMessagesDirector.Config.TimerMessages == null ||
                    TimedMessagesDirector.Config.TimerMessages.Count <= 0;
            }

            // Any type other than Scheduled or Timer counts as a non-empty list.
            return false;
        }

        /// <summary>
        /// Notification: If message is manually disabled.
        /// Retains disabled message.
        /// </summary>
        /// <param name="msgTitle">Message title.</param>
        /// <returns>String, with formatting.</returns>
        public static string FormatMsgDisabled(string msgTitle)
        {
            return Textual.LocalizeFormat(
                "{0}{1}{2} is currently {3}disabled{4}.",
                "<color=green>",
                msgTitle,
                "</color>",
                "<color=red>",
                "</color>");
        }

        /// <summary>
        /// CHecks if the typed title exists in the module lists, by Contains()
        /// </summary>
        /// <returns><c>true</c>, if exists as contains, <c>false</c> otherwise.</returns>
        /// <param name="msg">Message.</param>
        /// <param name="type">Type.</param>
        public static bool TimedMessageExistsContains(string msg, Config.Type type)
        {
            // Trimming first makes stray spaces from chat input fail neither the contains check
            // nor the equals check.
            string titleSanitized = msg.TrimName();

            // Every type other than Timer searches the scheduled list, so a new Config.Type value
            // falls through to scheduled messages here.
            if (type != Config.Type.Timer)
            {
                // Substring match with case ignored, so "rest" also matches a title like "Server
                // Restart". Use TimedMessageExistsExact when an exact title is needed.
                return TimedMessagesDirector.Config.ScheduledMessages.Any(m =>
                    m.Title.Contains(titleSanitized, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                // timer message
                return TimedMessagesDirector.Config.TimerMessages.Any(m =>
                    m.Title.Contains(titleSanitized, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// CHecks if the typed title exists in the module lists, by .Equals()
        /// </summary>
        /// <returns><c>true</c>, if exists as exact as possible, <c>false</c> otherwise.</returns>
        /// <param name="msg">Message.</param>
        /// <param name="type">Type.</param>
        public static bool TimedMessageExistsExact(string msg, Config.Type type)
        {
            var titleSanitized = msg.TrimName();

            if (type != Config.Type.Timer)
            {
                return TimedMessagesDirector.Config.ScheduledMessages.Any(m =>
                     m.Title.Equals(titleSanitized, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                return TimedMessagesDirector.Config.TimerMessages.Any(m =>
                     m.Title.Equals(titleSanitized, StringComparison.OrdinalIgnoreCase));
            }
        }
        #endregion VALIDTIONS

        #region TryMsgGetter

        /// <summary>
        /// Gets a msg, with an exact match.
        /// </summary>
        /// <param name="msg">Message.</param>
        /// <returns>The timer message.</returns>
        public static TimerMessage? GetMatchTimerMessage(TimerMessage msg)
        {
            // Unlike the string overload, this compares with the default ordinal, case-sensitive
            // equality and does not trim. It is meant for looking up the exact stored object.
            return TimedMessagesDirector.Config.TimerMessages
                .FirstOrDefault(m => m.Title.Equals(msg.Title));
        }

        /// <summary>
        /// Gets the type of timer message.
        /// Can be multiple results.
        /// </summary>
        /// <returns>The message.</returns>
        /// <param name="title">Title.</param>
        public static TimerMessage? GetMatchTimerMessage(string title)
        {
            string titleSanitized = title.TrimName();

            // An exact (case-insensitive) match wins over partial matches. "Rules" picks the
            // message titled "Rules" even when "Rules 2" also exists.
            if (TimedMessageExistsExact(titleSanitized, Config.Type.Timer))
            {
                return TimedMessagesDirector.Config.TimerMessages.FirstOrDefault(m =>
                m.Title.Equals(titleSanitized, StringComparison.OrdinalIgnoreCase));
            }

            // If nothing matches exactly, the first title in list order that contains the input is
            // returned, even when several do. Call IsMultipleMsg first to reject ambiguous input.
            if (TimedMessagesDirector.Config.TimerMessages.Any(m =>
            m.Title.Contains(titleSanitized, StringComparison.OrdinalIgnoreCase)))
            {
                return TimedMessagesDirector.Config.TimerMessages.FirstOrDefault(m =>
                    m.Title.Contains(titleSanitized, StringComparison.OrdinalIgnoreCase));
            }

            return null;
        }

        /// <summary>
        /// Try get a scheduled message, thats an exact match
        /// </summary>
        /// <param name="msg">Message.</param>
        /// <returns>The scheduled message.</returns>
        public static ScheduledMessage? GetMatchScheduledMessage(ScheduledMessage msg)
        {
            // Case-sensitive and untrimmed, like the timer overload that takes a message.
            return TimedMessagesDirector.Config.ScheduledMessages
                .FirstOrDefault(m => m.Title.Equals(msg.Title));
        }

        /// <summary>
        /// Try to get scheduled message, can be multiple results
        /// </summary>
        /// <returns>The message.</returns>
        /// <param name="title">Title.</param>
        public static ScheduledMessage? GetMatchScheduledMessage(string title)
        {
            string titleSanitized = title.TrimName();

            // Same order as the timer lookup: the exact title first, then the first partial match
            // in list order.
            if (TimedMessageExistsExact(titleSanitized, Config.Type.Scheduled))
            {
                return TimedMessagesDirector.Config.ScheduledMessages.FirstOrDefault(m =>
                    m.Title.Equals(titleSanitized, StringComparison.OrdinalIgnoreCase));
            }

            if (TimedMessagesDirector.Config.ScheduledMessages.Any(m =>
                m.Title.Contains(titleSanitized, StringComparison.OrdinalIgnoreCase)))
            {
                return TimedMessagesDirector.Config.ScheduledMessages.FirstOrDefault(m =>
                    m.Title.Contains(titleSanitized, StringComparison.OrdinalIgnoreCase));
            }

            return null;
        }
        #endregion TryMsgGetter

        #region MISC

        /// <summary>
        /// Console and optionally Welbeto Log, log file reporting.
        /// </summary>
        /// <param name="timerMsg">Timer message.</param>
        /// <param name="schedMsg">Scheduled message.</param>
        public static void ReportConsoleLog(TimerMessage? timerMsg, ScheduledMessage? schedMsg)
        {
            // Exactly one of the two messages must be given. Both or neither means nothing is
            // reported.
            if ((timerMsg != null && schedMsg != null)
                || (timerMsg == null && schedMsg == null))
            {
                return;
            }

            // CONFIG VALUES:
            if (TimedMessagesDirector.Config.ReportInConsole || TimedMessagesDirector.Config.ReportInLog)
            {
                // This check is always true here, because the guard above returned when both were
                // null.
                if (timerMsg != null || schedMsg != null)
                {
                    // Only one branch below runs, so devMsg holds either the timer text or the
                    // scheduled text.
                    var devMsg = String.Empty;

                    if (timerMsg != null)
                    {
                        devMsg = Textual.LocalizeFormat(
                            "Timer message: {0} has been announced. Next announcement in {1}",
                            timerMsg.Title,
                            timerMsg.FormatTimeLeftShortTimers(true));
                    }

                    if (schedMsg != null)
                    {
                        devMsg = Textual.LocalizeFormat(
                            "Scheduled message: {0} has been announced. Next announcement in {1}",
                            schedMsg.Title,
                            schedMsg.FormatTimeLeftShortTimers(true));
                    }

                    // write to cfg enabled targets
                    if (TimedMessagesDirector.Config.ReportInLog)
                    {
                        Log.LogMe(devMsg);
                    }

                    if (TimedMessagesDirector.Config.ReportInConsole)
                        Textual.WriteLine(true, devMsg, false);
                }
            }
        }


        /// <summary>
        /// User input doesnt include .Equals(), therefore there can be multiple title matches.
        /// Given this user is not safe to perform set operations.
        /// </summary>
        /// <returns><c>true</c>, if multiple msg was ised, <c>false</c> otherwise.</returns>
        /// <param name="title">Title.</param>
        public static bool IsMultipleMsg(string title, Config.Type type)
        {
            string titleSanitized = title.TrimName();

            if (type == Config.Type.Scheduled)
            {
                // An exact title match is never ambiguous, even when other titles contain it.
                // "Rules" among "Rules" and "Rules 2" returns false.
                if (TimedMessageExistsExact(titleSanitized, Config.Type.Scheduled))
                {
                    return false;
                }

                // Ambiguous only when more than one title contains the input. Zero matches also
                // returns false, so callers must still handle the not-found case.
                return TimedMessagesDirector.Config.ScheduledMessages.FindAll(m =>
                    m.Title.Contains(titleSanitized, StringComparison.OrdinalIgnoreCase)).Count > 1;
            }
            else if (type == Config.Type.Timer)
            {
                if (TimedMessageExistsExact(titleSanitized, Config.Type.Timer))
                {
                    return false;
                }

                return TimedMessagesDirector.Config.TimerMessages.FindAll(m =>
                    m.Title.Contains(titleSanitized, StringComparison.OrdinalIgnoreCase)).Count > 1;
            }

            // Types other than Scheduled and Timer are never reported as ambiguous.
            return false;
        }

        /// <summary>
        /// Makes the msg titles unique.
        /// </summary>
        /// <param name="items">Items.</param>
        public static void MakeTitlesUnique(IEnumerable<object> items)
        {
            // One set covers both interfaces, so a timer message and a scheduled message with the
            // same title also count as duplicates. Comparison is case-sensitive, so "Rules" and
            // "rules" are both kept.
            HashSet<string> seenTitles = new HashSet<string>();

            foreach (var item in items)
            {
                if (item is IWelbetoSchedulable scheduledMessage)
                {
                    if (!seenTitles.Add(scheduledMessage.Title))
                    {
                        // Suffixes start at 2, so the first copy keeps its title. Example: three
                        // "News" entries become "News", "News 2", "News 3". If "News 2" is already
                        // taken, the counter moves on to "News 3".
                        int counter = 2;
                        var newTitle = $"{scheduledMessage.Title} {counter}";

                        // Each new name is added to the set, so a later item literally titled
                        // "News 2" is renamed in turn.
                        while (!seenTitles.Add(newTitle))
                        {
                            counter++;
                            newTitle = $"{scheduledMessage.Title} {counter}";
                        }

                        // Report and notify to log and console:
                        Textual.WriteLine(ConsoleColor.Green,
                            $"Duplicate scheduled message title '{scheduledMessage.Title}' detected. Renaming to '{newTitle}'.",
                            true,
                            Log.LogType.Warning);

                        // Renames the item in place. The collection passed in is changed, not
                        // copied.
                        scheduledMessage.Title = newTitle;
                    }
                }
                else if (item is IWelbetoTickable timerMessage)
                {
                    if (!seenTitles.Add(timerMessage.Title))
                    {
                        int counter = 2;
                        var newTitle = $"{timerMessage.Title} {counter}";

                        while (!seenTitles.Add(newTitle))
                        {
                            counter++;
                            newTitle = $"{timerMessage.Title} {counter}";
                        }

                        // Report and notify to log and console:
                        Textual.WriteLine(ConsoleColor.Green,
                            $"Duplicate timer message title '{timerMessage.Title}' detected. Renaming to '{newTitle}'.",
                            true,
                            Log.LogType.Warning);

                        timerMessage.Title = newTitle;
                    }
                }
                else
                {
                    // Any other element stops the pass partway through, leaving the items before
                    // it already renamed.
                    throw new ArgumentException(
                        "Item does not implement either IWelbetoSchedulable or IWelbetoTickable interface.");
                }
            }
        }

        /// <summary>
        /// Validation if multiple msgs are preset, users may see duplicate messages.
        /// </summary>
        /// <returns><c>true</c>, if duplicate titles was hased, <c>false</c> otherwise.</returns>
        /// <param name="items">Items.</param>
        public static bool HasDuplicateTitles(IEnumerable<object> items)
        {
            // Uses the same case-sensitive, cross-type set as MakeTitlesUnique, so both agree on
            // what counts as a duplicate. Returns as soon as the first repeat is found. An empty
            // sequence returns false.
            HashSet<string> seenTitles = new HashSet<string>();

            foreach (var item in items)
            {
                if (item is IWelbetoSchedulable scheduledMessage)
                {
                    if (!seenTitles.Add(scheduledMessage.Title))
                    {
                        return true;
                    }
                }
                else if (item is IWelbetoTickable timerMessage)
                {
                    if (!seenTitles.Add(timerMessage.Title))
                    {
                        return true;
                    }
                }
                else
                {
                    throw new ArgumentException("Item does not implement either IWelbetoSchedulable or IWelbetoTickable interface.");
                }
            }

            return false;
        }

        /// <summary>
        /// Check the duplicate titles/messages the user has.
        /// Only used for validation/manual debugging purposes
        /// </summary>
        /// <returns>The duplicate titles.</returns>
        /// <param name="items">Items.</param>
        internal static IEnumerable<string> GetDuplicateTitles(IEnumerable<object> items)
        {
            HashSet<string> seenTitles = new HashSet<string>();
            // A HashSet, so a title repeated three times is reported only once.
            HashSet<string> duplicateTitles = new HashSet<string>();

            foreach (var item in items)
            {
                if (item is IWelbetoSchedulable scheduledMessage)
                {
                    if (!seenTitles.Add(scheduledMessage.Title))
                    {
                        duplicateTitles.Add(scheduledMessage.Title);
                    }
                }
                else if (item is IWelbetoTickable timerMessage)
                {
                    if (!seenTitles.Add(timerMessage.Title))
                    {
                        duplicateTitles.Add(timerMessage.Title);
                    }
                }
                else
                {
                    throw new ArgumentException("Item does not implement either IWelbetoSchedulable or IWelbetoTickable interface.");
                }
            }

            return duplicateTitles;
        }
        #endregion MISC
    }
}
