/*
 * Chooses which language key to use from the list of available languages. It returns the user's
 * selected id if a language has that key. Otherwise it tries each preferred locale in order
 * against keys and locales, then makes a looser pass that matches on Locale alone. Last, it falls
 * back to the language whose Locale is exactly "en".
 */
using System.Collections.Generic;
using Minonix.Client.Localization.Locale;
using Motor.Model;

namespace Minonix.Client.Localization
{
    static class LocaleMatcher
    {
        public static string GetLanguageCode(List<Language> languages, LocaleInfo localeInfo, string selectedLanguageId)
        {
            if (!string.IsNullOrEmpty(selectedLanguageId) && languages.Exists(language => language.Key.Equals(
                selectedLanguageId, System.StringComparison.OrdinalIgnoreCase)))
            {
                // Returns the caller's string, not the stored key, so its casing can differ from
                // the list entry.
                return selectedLanguageId;
            }

            // Tags are tried in order, and all three checks run for one tag before moving on. So
            // the first tag's base-language match beats an exact match on a later tag.
            // PreferredLanguages must be non-null.
            foreach (var prefLang in localeInfo.PreferredLanguages)
            {
                if (string.IsNullOrEmpty(prefLang)) continue;

                //preferred language is full format (language-REGION)
                var languageObject = languages.Find(language => language.Key.Equals(
                    prefLang, System.StringComparison.OrdinalIgnoreCase));
                if (languageObject != null) return languageObject.Key;

                //get lang code eg en-UK -> en
                var prefLangCode = prefLang.Split('-')[0];
                // Second check: the Locale equals the full tag and the key has the same base code.
                // For example, "en-GB" matches a language with Locale "en-GB" and a key of "en" or
                // "en-GB".
                languageObject = languages.Find(language =>
                    language.Locale.Equals(prefLang, System.StringComparison.OrdinalIgnoreCase) &&
                    language.Key.Split('-')[0].Equals(prefLangCode, System.StringComparison.OrdinalIgnoreCase));
                if (languageObject != null)
                {
                    //found for same region (full match)
                    return languageObject.Key;
                }

                //there is no same region match, let's get best possible - without region
                languageObject = languages.Find(language =>
                    language.Locale.Equals(prefLangCode, System.StringComparison.OrdinalIgnoreCase) &&
                    language.Key.Split('-')[0].Equals(prefLangCode, System.StringComparison.OrdinalIgnoreCase));

                if (languageObject != null)
                {
                    return languageObject.Key;
                }
            }

            // Looser pass with no key check. Any language whose Locale equals the full tag or its
            // base code is returned, even if its key has a different base code.
            foreach (var prefLang in localeInfo.PreferredLanguages)
            {
                if (string.IsNullOrEmpty(prefLang)) continue;
                var languageObject = languages.Find(language => language.Locale.Equals(prefLang, System.StringComparison.OrdinalIgnoreCase));
                if (languageObject != null) return languageObject.Key;

                var prefLangCode = prefLang.Split('-')[0];
                languageObject = languages.Find(language => language.Locale.Equals(prefLangCode, System.StringComparison.OrdinalIgnoreCase));
         
                if (languageObject != null)
                {
                    return languageObject.Key;
                }
            }

            // Unlike the passes above, this comparison is case-sensitive. It requires a language
            // whose Locale is exactly "en" to exist.
            var defaultLanguageKey = languages.Find(language => language.Locale.Equals("en")).Key;
            return defaultLanguageKey;
        }
    }
}
