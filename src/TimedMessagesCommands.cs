/*
 * Runs the admin's timed-message commands against the director's shared static Config. Each
 * command checks its input in a set order and, at the first failure, reports it through Errors and
 * returns with the config untouched. The two add commands then append to the matching list and
 * save the whole config to the director's ConfigPath at once, while TimerReload replaces the
 * config by reading that file again.
 */
using System;
using System.Linq;
using Eco.Gameplay.Players;
using Eco.Welbeto.Helpers;
using Eco.Welbeto.Timed.Entities;

namespace Eco.Welbeto.Timed
{
    /// <summary>
    /// The admin's chat commands of the Timed Messages module.
    /// </summary>
    public static class TimedMessagesCommands
    {
        /// <summary>
        /// Both bounds are inclusive: 1 passes and 0.5 fails; 1440 is 24 × 60, so the longest
        /// interval is one day.
        /// </summary>
        public const float MinTimerMinutes = 1f;

        public const float MaxTimerMinutes = 1440f;

        /// <summary>
        /// timer-reload: loads the config file again, after editing it by hand.
        /// </summary>
        public static void TimerReload(User user)
        {
            TimedMessagesDirector.Load();
            user.Msg(Textual.LocalizeStr("Timed messages reloaded from the config file."));
        }

        /// <summary>
        /// timer-add: adds a message announced every so many minutes.
        /// </summary>
        public static void TimerAdd(User user, string title, float minutes, string text)
        {
            const string cmd = "timer-add";

            // TitleExists searches both lists, so a timer message cannot take a scheduled
            // message's title; the tests show that a title differing only in case counts as taken.
            if (TitleExists(title))
            {
                Errors.ErrorMsgAlreadyExists(user, cmd);
                return;
            }

            if (minutes < MinTimerMinutes || minutes > MaxTimerMinutes)
            {
                Errors.ErrorTimerWrongValue(user, cmd, minutes, MinTimerMinutes, MaxTimerMinutes);
                return;
            }

            var timerMsg = new TimerMessage { Title = title.TrimName(), Timer = minutes, Message = text };
            // Without this, NextAnnouncement keeps DateTime's default minimum, and the next tick,
            // finding now past it, would announce at once.
            timerMsg.Restart(DateTime.Now);
            TimedMessagesDirector.Config.TimerMessages.Add(timerMsg);
            // Saving right away keeps the message across a reload, which rereads the file.
            TimedMessagesDirector.Config.Save(TimedMessagesDirector.ConfigPath);
            user.Msg(Textual.LocalizeFormat("Timer message {0} added, announced every {1} minutes.", timerMsg.Title, minutes));
        }

        /// <summary>
        /// timer-schedule: adds a message announced every day at hour:minute.
        /// </summary>
        public static void TimerSchedule(User user, string title, int hour, int minute, string text)
        {
            const string cmd = "timer-schedule";

            // Hour, then minute, then title: an out-of-range hour is reported even when the title
            // is also taken.
            if (hour < 0 || hour > 23)
            {
                Errors.ErrorHourWrongValue(user, cmd);
                return;
            }

            if (minute < 0 || minute > 59)
            {
                Errors.ErrorMinuteWrongValue(user, cmd);
                return;
            }

            if (TitleExists(title))
            {
                Errors.ErrorMsgAlreadyExists(user, cmd);
                return;
            }

            var schedMsg = new ScheduledMessage { Title = title.TrimName(), Hour = hour, Minute = minute, Message = text };
            TimedMessagesDirector.Config.ScheduledMessages.Add(schedMsg);
            TimedMessagesDirector.Config.Save(TimedMessagesDirector.ConfigPath);
            // {1:00} pads to two digits: hour 9 and minute 5 read 09:05.
            user.Msg(Textual.LocalizeFormat("Scheduled message {0} added, announced every day at {1:00}:{2:00}.", schedMsg.Title, hour, minute));
        }

        /// <summary>
        /// timer-list: the enabled messages, each with the time to its next announcement.
        /// </summary>
        public static void TimerList(User user)
        {
            const string cmd = "timer-list";

            // Reports each empty list separately, in the enum's order (Scheduled, then Timer), and
            // goes on to list whatever the other list holds.
            foreach (var type in Enum.GetValues<Config.Type>())
            {
                if (Helpers.ModuleMsgListEmpty(type))
                {
                    Errors.ErrorModuleListEmpty(user, cmd, type.ToString());
                }
            }

            // Concat<TimedMessage> views both lists as the base type so one loop covers them,
            // timer messages first.
            var enabled = TimedMessagesDirector.Config.TimerMessages
                .Concat<TimedMessage>(TimedMessagesDirector.Config.ScheduledMessages)
                .Where(msg => msg.Enabled)
                .ToList();

            foreach (var msg in enabled)
            {
                user.Msg(Textual.LocalizeFormat("{0}: next announcement in {1}", msg.Title, msg.FormatTimeLeftShortTimers(true)));
            }

            // Also reached when the lists hold only disabled messages.
            if (enabled.Count == 0)
            {
                Errors.ErrorNoMsgsToShow(user, cmd);
            }
        }

        /// <summary>
        /// timer-show: one message, found by (part of) its title in the timer list, else in the
        /// scheduled list.
        /// </summary>
        public static void TimerShow(User user, string title)
        {
            const string cmd = "timer-show";

            // The timer list is searched first; once a title matches there, the scheduled list is
            // never tried, even if the timer match is ambiguous.
            foreach (var type in new[] { Config.Type.Timer, Config.Type.Scheduled })
            {
                if (!Helpers.TimedMessageExistsContains(title, type))
                {
                    continue;
                }

                if (Helpers.IsMultipleMsg(title, type))
                {
                    Errors.ErrorMultipleMsgs(user, cmd, title);
                    return;
                }

                TimedMessage msg = type == Config.Type.Timer
                    ? Helpers.GetMatchTimerMessage(title)
                    : Helpers.GetMatchScheduledMessage(title);

                user.Msg(msg.Enabled
                    ? Textual.LocalizeFormat("{0}: {1} Next announcement in {2}", msg.Title, msg.Message, msg.FormatTimeLeftShortTimers(true))
                    : Helpers.FormatMsgDisabled(msg.Title));
                return;
            }

            Errors.ErrorMsgUnableFind(user, cmd);
        }

        private static bool TitleExists(string title)
        {
            return Helpers.TimedMessageExistsExact(title, Config.Type.Timer)
                || Helpers.TimedMessageExistsExact(title, Config.Type.Scheduled);
        }
    }
}
