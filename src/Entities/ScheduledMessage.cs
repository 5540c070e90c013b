using System;
using Eco.Welbeto.Interfaces;

namespace Eco.Welbeto.Timed.Entities
{
    /// <summary>
    /// A message announced every day at Hour:Minute.
    /// </summary>
    public class ScheduledMessage : TimedMessage, IWelbetoSchedulable
    {
        /// <summary>
        /// Hour of the day, 0 to 23.
        /// </summary>
        public int Hour { get; set; }

        /// <summary>
        /// Minute of the hour, 0 to 59.
        /// </summary>
        public int Minute { get; set; }

        internal DateTime LastAnnounced;

        internal override TimeSpan TimeLeft(DateTime now)
        {
            var next = now.Date.AddHours(Hour).AddMinutes(Minute);
            if (next <= now)
            {
                next = next.AddDays(1);
            }

            return next - now;
        }
    }
}
