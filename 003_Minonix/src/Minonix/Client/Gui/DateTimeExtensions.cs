using System;

namespace Minonix.Client.Gui
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The date as whole seconds on the DateTime scale, the count its callers turn back into a
        /// UTC date with TimeSpan.FromSeconds.
        /// </summary>
        public static double ConvertToUnixTimestamp(this DateTime date)
        {
            return TimeSpan.FromTicks(date.Ticks).TotalSeconds;
        }
    }
}
