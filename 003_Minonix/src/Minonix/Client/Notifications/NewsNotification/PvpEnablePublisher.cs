/*
 * Stores a PvP-enabled flag in PlayerPrefs under the PvpEnable enum name, and notifies the PvP
 * subscriber after every Save or Remove.
 */
using UnityEngine;

namespace Minonix.Client.Notifications.NewsNotification
{
    public class PvpEnablePublisher : AbstractPublisher
    {
        private static PvpEnablePublisher _pvpEnablePublisher;

        public static PvpEnablePublisher Instance
        {
            get
            {
                return _pvpEnablePublisher ?? (_pvpEnablePublisher = new PvpEnablePublisher());
            }
        }

        public void Notificate()
        {
            NotificateSubscriber(SubscriberType.PvpEnable);
        }

        public void Save()
        {
            // Save writes only when the key has never been set. A flag set to 0 by Remove
            // therefore stays 0 after a later Save.
            if (!PlayerPrefs.HasKey(SubscriberType.PvpEnable.ToString()))
            {
                PlayerPrefs.SetInt(SubscriberType.PvpEnable.ToString(), 1);
                PlayerPrefs.Save();
            }

            Notificate();
        }

        public void Remove()
        {
            PlayerPrefs.SetInt(SubscriberType.PvpEnable.ToString(), 0);
            PlayerPrefs.Save();
            Notificate();
        }

        public bool IsEnable()
        {
            int i = PlayerPrefs.GetInt(SubscriberType.PvpEnable.ToString());
            // A key that has never been set reads as 0, so the flag is off until Save runs.
            return i == 1;
        }
    }
}
