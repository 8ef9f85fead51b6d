using SmartLocalization;

namespace Minonix.Client.SmartLocalizationHelpers
{
    public static class LanguageManagerExt
    {
        /// <summary>
        /// The text of the key in the current language, or the key itself when the language has
        /// no such text.
        /// </summary>
        public static string GetTextValueOrKeyname(this string key)
        {
            return key.GetTextValue() ?? key;
        }

        /// <summary>
        /// The text of the key in the current language, or null when the language has none.
        /// </summary>
        public static string GetTextValue(this string key)
        {
            return LanguageManager.Instance.GetTextValue(key);
        }

        /// <summary>
        /// The text of the key (the member's name) in the current language, or the key's name.
        /// </summary>
        public static string GetTextValueOrKeyname(this LocalizedTextKey key)
        {
            return key.ToString().GetTextValueOrKeyname();
        }

        /// <summary>
        /// The text of the key (the member's name) in the current language, or null.
        /// </summary>
        public static string GetTextValue(this LocalizedTextKey key)
        {
            return key.ToString().GetTextValue();
        }
    }
}
