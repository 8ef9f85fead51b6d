/*
 * Converts a RepeatInterval value to a fixed TimeSpan by checking each named member in turn. Month
 * is always 30 days and Era is always 36500 days, whatever the calendar.
 */
using System;

namespace Minonix.Client.Notifications
{
    public static class RepeatIntervalExtension
    {
        public static TimeSpan ToTimeSpan(this RepeatInterval repeatInterval)
        {
            if (repeatInterval == RepeatInterval.Day)
            {
                return TimeSpan.FromDays(1);
            }
            if (repeatInterval == RepeatInterval.Hour)
            {
                return TimeSpan.FromHours(1);
            }
            if (repeatInterval == RepeatInterval.Era)
            {
                return TimeSpan.FromDays(36500);
            }
            if (repeatInterval == RepeatInterval.Minute)
            {
                return TimeSpan.FromMinutes(1);
            }
            if (repeatInterval == RepeatInterval.Month)
            {
                return TimeSpan.FromDays(30);
            }
            if (repeatInterval == RepeatInterval.Second)
            {
                return TimeSpan.FromSeconds(1);
            }
            if (repeatInterval == RepeatInterval.Week)
            {
                return TimeSpan.FromDays(7);
            }
            // Any other value, including None, yields TimeSpan.Zero.
            return TimeSpan.Zero;
        }
    }
}
