/*
 * Badge that is visible only while its category has at least one new item. It checks the count
 * again when enabled and when notified.
 */
using UnityEngine;

namespace Minonix.Client.Notifications.NewsNotification
{
    public class NewChampionSubscriber : AbstractSubscriber
    {
        private void OnEnable()
        {
            int count = NewCardsPublisher.Instance.GetCount(SubscriberType);
            gameObject.SetActive(count > 0);
        }

        public override void Notificate()
        {
            int count = NewCardsPublisher.Instance.GetCount(SubscriberType);
            gameObject.SetActive(count > 0);
        }
    }
}
