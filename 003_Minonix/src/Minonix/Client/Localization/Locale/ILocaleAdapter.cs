/*
 * Reads the device country code, language code and preferred languages, and is disposable.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Localization.Locale
{
    internal interface ILocaleAdapter : IDisposable
    {
        string GetCountryCode();
        string GetLanguageCode();
        string[] GetPreferredLanguages();
    }
}
