/*
 * Wraps the OneSignal SDK for remote push setup and user tagging. Init must run first because it
 * creates the tag-name table that SendTag and SendTags read. Init configures the SDK with no
 * in-focus display and with sound and vibration on. It also registers a callback that parses the
 * OneSignal player id into the app's user data. Both send methods translate OneSignalTag values
 * into API key strings through that table before sending.
 */
using System.Collections.Generic;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Motor.Shared;

namespace Minonix.Client.Notifications.OneSignalNotification
{
    public class OneSignalNotificationManager : MonoSingleton<OneSignalNotificationManager>
    {
        private const string OneSignalAppId = "YOUR_ONESIGNAL_APP_ID";

        private Dictionary<OneSignalTag, string> _tokens;

        public void Init(bool isRelease)
        {
            StartInit(isRelease);
            InitTokes();
            OneSignal.IdsAvailable(InIdsAvailableDelegate);
        }

        private void InIdsAvailableDelegate(string playerId, string pushToken)
        {
            App.Instance.UserData.OneSignalPlayerId = ObjectId.Parse(playerId);
        }

        public void SendTag(OneSignalTag oneSignalTag, string value)
        {
            string apiTag;
            // Tags with no table entry are ignored rather than sent.
            if (_tokens.TryGetValue(oneSignalTag, out apiTag))
            {
                OneSignal.SendTag(apiTag, value);
            }
        }

        public void SendTags(Dictionary<OneSignalTag, string> dictionary)
        {
            var sendData = new Dictionary<string, string>();
            foreach (KeyValuePair<OneSignalTag, string> kpv in dictionary)
            {
                string value;
                // Unmapped tags are dropped: for example, LastLevel "12" plus an unmapped tag
                // sends only {"last_level": "12"}.
                if (!_tokens.TryGetValue(kpv.Key, out value))
                {
                    continue;
                }

                sendData.Add(value, kpv.Value);
            }

            OneSignal.SendTags(sendData);
        }

        private void StartInit(bool isRelease)
        {
            OneSignal.StartInit(OneSignalAppId)
                .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.None)
                .HandleNotificationOpened(HandleNotificationOpened)
                .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.None)
                .EndInit();
            OneSignal.EnableSound(true);
            OneSignal.EnableVibrate(true);
        }

        private static void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
        }

        private static void HandleNotification(string message, Dictionary<string, object> additionalData,
            bool isActive)
        {
        }

        private void InitTokes()
        {
            _tokens = new Dictionary<OneSignalTag, string>();
            _tokens.Add(OneSignalTag.LastPaymentDate, "last_payment_date");
            _tokens.Add(OneSignalTag.LastLevel, "last_level");
        }

        private static void TrackOpen(string notificationId)
        {
        }
    }
}
