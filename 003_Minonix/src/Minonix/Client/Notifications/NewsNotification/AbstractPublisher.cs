/*
 * Base class for publishers that keep a list of UI subscribers and notify a subscriber of a given
 * type.
 */
using System.Collections;
using SmartLocalization;

namespace Minonix.Client.Notifications.NewsNotification
{
	public abstract class AbstractPublisher
	{
		/// <summary>
		/// Untyped list that allows duplicates. Remove drops only the first matching entry.
		/// </summary>
		protected ArrayList SubscriberList = new ArrayList();

		public void AddToClientList(AbstractSubscriber abstractSubscriber)
		{
			SubscriberList.Add(abstractSubscriber);
		}

		public void DeleteFromClientList(AbstractSubscriber abstractSubscriber)
		{
			SubscriberList.Remove(abstractSubscriber);
		}

		protected void NotificateSubscriber(SubscriberType type)
		{
			// Stops at the first non-null subscriber of the requested type. If two subscribers
			// share a type, only the one added earlier is updated.
			foreach (AbstractSubscriber abstractSubscriber in SubscriberList)
			{
				if (abstractSubscriber != null && (abstractSubscriber.SubscriberType == type))
				{
					abstractSubscriber.Notificate();
					break;
				}
			}
		}
	}
}
