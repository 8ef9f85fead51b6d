/*
 * Turns a TimeSpan into compact display text that starts at its largest whole unit.
 */
namespace Minonix.Client.Core.Extensions
{
    using System;

    public static class TimeSpanExtensions
    {
        /// <summary>
        /// Shows the two largest units: 1 day 3 hours 20 minutes gives "1d : 3h", and 90 seconds
        /// gives "1m : 30s". Spans under one second, including zero and negative spans, give an
        /// empty string.
        /// </summary>
        public static string GetFormatedTime(this TimeSpan timeSpan)
        {
            if (timeSpan.TotalDays >= 1)
            {
                return string.Format("{0}d : {1}h", timeSpan.Days, timeSpan.Hours);
            }

            if (timeSpan.TotalHours >= 1)
            {
                return string.Format("{0}h : {1}m", timeSpan.Hours, timeSpan.Minutes);
            }

            if (timeSpan.TotalMinutes >= 1)
            {
                return string.Format("{0}m : {1}s", timeSpan.Minutes, timeSpan.Seconds);
            }

            if (timeSpan.Seconds > 0)
            {
                return string.Format("{0}s", timeSpan.Seconds);
            }

            return string.Empty;
        }

        /// <summary>
        /// Shows only the largest unit, truncated: 1 hour 59 minutes gives "1h", and anything under
        /// one second gives an empty string.
        /// </summary>
        public static string GetShortFormatedTime(this TimeSpan timeSpan)
        {
            if (timeSpan.TotalDays >= 1)
            {
                return string.Format("{0}d", timeSpan.Days);
            }

            if (timeSpan.TotalHours >= 1)
            {
                return string.Format("{0}h", timeSpan.Hours);
            }

            if (timeSpan.TotalMinutes >= 1)
            {
                return string.Format("{0}m", timeSpan.Minutes);
            }

            if (timeSpan.Seconds > 0)
            {
                return string.Format("{0}s", timeSpan.Seconds);
            }

            return string.Empty;
        }
    }
}
