using System;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;

namespace Minonix.Client.Localization.Locale
{
    public class LocaleInfo
    {
        private LocaleInfo()
        {
        }

        public string LanguageCode { get; set; }
        public string CountryCode { get; set; }
        public string[] PreferredLanguages { get; set; }

        public static LocaleInfo Get()
        {
           
            ILocaleAdapter localeAdapter=null;
         
#if PLATFORM_ANDROID && !UNITY_EDITOR
            localeAdapter = new AndroidLocaleAdapter();
#endif 

            if (localeAdapter == null)
            {
                LogService.Warning(typeof(LocaleInfo), LogType.Localization,
                    "Locale adapter for platform {0} is not specified, returning dummy info.",
                    UnityEngine.Application.platform);
                return new LocaleInfo
                    {
                        LanguageCode ="uk",
                        CountryCode = "UA",
                        PreferredLanguages = new[] {"uk-UA", "en-UA"}
                    };          
            }

            string languageCode = null;
            try { languageCode = localeAdapter.GetLanguageCode(); }
            catch (Exception ex) { LogService.Error(typeof(LocaleInfo), LogType.Localization, ex.Message); }

            string countryCode = null;
            try { countryCode = localeAdapter.GetCountryCode(); }
            catch (Exception ex) { LogService.Error(typeof(LocaleInfo), LogType.Localization, ex.Message); }

            string[] preferredLanguages = null;
            try { preferredLanguages = localeAdapter.GetPreferredLanguages(); }
            catch (Exception ex) { LogService.Error(typeof(LocaleInfo), LogType.Localization, ex.Message); }

            localeAdapter.Dispose();

            var result = new LocaleInfo
            {
                LanguageCode = languageCode,
                CountryCode = countryCode,
                PreferredLanguages = preferredLanguages
            };

            return result;
        }
    }
}
