using System;
using System.Text;

namespace Assets.Scripts.Framework.Utils
{
    /// <summary>
    /// Text forms of numbers, times and analytics ids.
    /// </summary>
    public static class SymbolUtil
    {
        /// <summary>
        /// Shortens large numbers with a unit prefix: 9999 stays "9999", 12345 gives "12.3K" and
        /// 2500000 gives "2.5M".
        /// </summary>
        public static string FormatNumber(int number)
        {
            var abs = Math.Abs((long)number);
            if (abs < 10000)
            {
                return number.ToString();
            }

            return abs < 1000000
                ? (number / 1000f).ToString("0.#") + "K"
                : (number / 1000000f).ToString("0.#") + "M";
        }

        /// <summary>
        /// Seconds as "mm:ss", or "h:mm:ss" from an hour on: 75 gives "01:15".
        /// </summary>
        public static string FloatToTime(float seconds)
        {
            var time = TimeSpan.FromSeconds(Math.Max(0f, seconds));
            return time.TotalHours >= 1
                ? string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds)
                : string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
        }

        /// <summary>
        /// Analytics ids take letters, digits, '-' and '_' only; every other character becomes '_'.
        /// </summary>
        public static string ForGameAnalytics(string value)
        {
            var result = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                result.Append(char.IsLetterOrDigit(c) || c == '-' || c == '_' ? c : '_');
            }

            return result.ToString();
        }

        public static string ForGA(string value)
        {
            return ForGameAnalytics(value);
        }
    }
}
