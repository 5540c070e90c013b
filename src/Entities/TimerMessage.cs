using System;
using Eco.Welbeto.Interfaces;

namespace Eco.Welbeto.Timed.Entities
{
    /// <summary>
    /// A message announced every Timer minutes.
    /// </summary>
    public class TimerMessage : TimedMessage, IWelbetoTickable
    {
        /// <summary>
        /// Minutes between announcements.
        /// </summary>
        public float Timer { get; set; }

        internal DateTime NextAnnouncement;

        /// <summary>
        /// Starts the countdown again from Timer minutes.
        /// </summary>
        internal void Restart(DateTime now)
        {
            NextAnnouncement = now.AddMinutes(Timer);
        }

        internal override TimeSpan TimeLeft(DateTime now)
        {
            return NextAnnouncement - now;
        }
    }
}
