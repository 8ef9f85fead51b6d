/*
 * Badge that shows itself while its category has new items and hides otherwise. It checks the
 * count again when enabled and whenever it is notified.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Notifications.NewsNotification
{
    public class NewsSubscriber : AbstractSubscriber
    {
		[SerializeField]
        private Text _countText;

		private void OnEnable()
		{
			int count = NewCardsPublisher.Instance.GetCount(SubscriberType);
			SetData(count);
		}

		public override void Notificate()
		{
            int count = NewCardsPublisher.Instance.GetCount(SubscriberType);
            SetData(count);
		}

		private void SetData(int count)
		{
			// Any positive count shows the badge; the number itself is not displayed by this
			// method.
			if (count > 0)
			{
				gameObject.SetActive(true);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
    }
}
