using System;

namespace Eco.Welbeto.Timed.Entities
{
    /// <summary>
    /// What timer and scheduled messages share.
    /// </summary>
    public abstract class TimedMessage
    {
        public string Title { get; set; }

        /// <summary>
        /// The text announced to the players.
        /// </summary>
        public string Message { get; set; }

        public bool Enabled { get; set; } = true;

        /// <summary>
        /// The time from now to the next announcement.
        /// </summary>
        internal abstract TimeSpan TimeLeft(DateTime now);

        /// <summary>
        /// The time to the next announcement, short, e.g. 1h 4m 10s.
        /// </summary>
        /// <param name="withSeconds">Whether the seconds are shown.</param>
        public string FormatTimeLeftShortTimers(bool withSeconds)
        {
            var left = TimeLeft(DateTime.Now);

            // An announcement due but not yet ticked has no time left.
            if (left < TimeSpan.Zero)
            {
                left = TimeSpan.Zero;
            }

            var hours = left.TotalHours >= 1 ? $"{(int)left.TotalHours}h " : string.Empty;
            var seconds = withSeconds ? $" {left.Seconds}s" : string.Empty;
            return $"{hours}{left.Minutes}m{seconds}";
        }
    }
}
