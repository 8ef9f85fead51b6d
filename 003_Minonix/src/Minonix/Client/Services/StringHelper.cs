using SmartLocalization;

namespace Minonix.Client.Services
{
    /// <summary>
    /// Text lookups for views: Get gives the localized text of a key (the key itself when it has
    /// none), ClearString turns written "\n" into line breaks and trims the ends.
    /// </summary>
    public static class StringHelper
    {
        public static string Get(string key)
        {
            return LanguageManager.Instance.GetTextValueOrKeyname(key);
        }

        public static string ClearString(string value)
        {
            return value == null ? string.Empty : value.Replace("\\n", "\n").Trim();
        }
    }
}
