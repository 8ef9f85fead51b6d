/*
 * Single shared publisher for the mailbox badge. It reads the count from the app and notifies the
 * first subscriber of the MailBoxMessages type.
 */
using UnityEngine;

namespace Minonix.Client.Notifications.NewsNotification
{
    public class MailBoxMessagesPublisher : AbstractPublisher
    {
        /// <summary>
        /// Created eagerly when the class loads, unlike the other publishers, which are created
        /// lazily.
        /// </summary>
        private static readonly MailBoxMessagesPublisher NewCardsPublisher = new MailBoxMessagesPublisher();

        public static MailBoxMessagesPublisher Instance
        {
            get { return NewCardsPublisher; }
        }

        public void Notificate()
        {
            NotificateSubscriber(SubscriberType.MailBoxMessages);
        }

        public int GetCount()
        {
            return Core.App.Instance.MailBoxCount;
        }
    }
}
