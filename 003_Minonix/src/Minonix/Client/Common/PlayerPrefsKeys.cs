/*
 * Collects string keys as compile-time constants, so code that reads and writes stored preferences
 * shares one spelling.
 */
namespace Minonix.Client.Common
{
    public static class PlayerPrefsKeys
    {
        public const string AllowNotSilentAuth = "AllowNotSilentAuth";
        public const string LastSocialLoginId = "LastSocialLoginId";
        public const string CleanCache = "CleanCache";
        public const string FirstPurchase = "FirstPurchase";
        public const string CoinFirstPurchase = "CoinFirstPurchase";
        public const string DustFirstPurchase = "DustFirstPurchase";
        public const string LaunchFirstDay = "LaunchFirstDay";
        public const string LaunchSevenDay = "LaunchSevenDay";
        public const string NewCards = "NewCards";
        /// <summary>
        /// The stored string differs from the constant name. Changing any string here means data
        /// saved under the old string is no longer found.
        /// </summary>
        public const string Environment = "LastEnvironment";
        public const string DebugMode = "DebugModeState";
        /// <summary>
        /// Music and Sfx store under isMusicOn and isSfxOn, not under their constant names.
        /// </summary>
        public const string Music = "isMusicOn";
        public const string Sfx = "isSfxOn";
        public const string SocialConnect = "SocialConnect";
        /// <summary>
        /// The value is TutorialGametime, not RateUsState, so search stored data by this string.
        /// </summary>
        public const string RateUsState = "TutorialGametime";
        public const string SelectedLanguage = "SelectedLanguage";
    }
}
