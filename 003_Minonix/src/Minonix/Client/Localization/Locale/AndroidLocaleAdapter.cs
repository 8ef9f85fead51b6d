/*
 * Reads the device's default java.util.Locale through Unity's Android bridge and exposes its
 * language and country codes. The Java locale object is fetched once in the constructor and must
 * be released with Dispose. The getters return null if the object could not be obtained.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Localization.Locale
{
    class AndroidLocaleAdapter : ILocaleAdapter
    {
        private readonly AndroidJavaObject _joLocale;

        public AndroidLocaleAdapter()
        {
            // The class handle is disposed right after the static call. Only the locale object is
            // kept.
            using (var clsLocale = new AndroidJavaClass("java.util.Locale"))
            {
                _joLocale = clsLocale.CallStatic<AndroidJavaObject>("getDefault");
            }
        }

        public void Dispose()
        {
            if (_joLocale != null) _joLocale.Dispose();
        }

        public string GetCountryCode()
        {
            if (_joLocale == null) return null;
            var countryCode = _joLocale.Call<String>("getCountry");
            return countryCode;
        }

        public String GetLanguageCode()
        {
            if (_joLocale == null) return null;
            var languageCode = _joLocale.Call<String>("getLanguage");
            return languageCode;
        }

        public string[] GetPreferredLanguages()
        {
            // Joins language and country, so "en" and "US" give "en-US". A null part becomes
            // empty, which gives a result such as "en-".
            var preferredLanguage = string.Format("{0}-{1}", GetLanguageCode(), GetCountryCode());
            return new[] { preferredLanguage };
        }
    }
}
