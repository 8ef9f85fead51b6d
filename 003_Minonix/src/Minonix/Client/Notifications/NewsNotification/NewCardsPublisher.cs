/*
 * Tracks new, unseen item ids for each category in a cache and refreshes the matching badge
 * whenever an id is added or removed. Guardian and spell changes also refresh the TotalCard badge.
 * TotalCard's count is the sum of those two categories.
 */
using Minonix.Client.Utils;
using Minonix.Utils;

namespace Minonix.Client.Notifications.NewsNotification
{
	public class NewCardsPublisher : AbstractPublisher
	{
		private static NewCardsPublisher _newCardsPublisher;

		public static NewCardsPublisher Instance
		{
			get
			{
				return _newCardsPublisher ?? (_newCardsPublisher = new NewCardsPublisher());
			}
		}

		public void SaveToCacheNewCard(string unitId, SubscriberType subscriberType)
		{ 
			// The enum member's name is used as the cache key, so renaming a member leaves
			// previously stored ids under the old name.
			CacheUtil.SaveToCacheNewCard(unitId, subscriberType.ToString());
			NotificateSubscriber(subscriberType);
		    // TotalCard is derived from these two categories, so it has to be refreshed whenever
		    // either of them changes.
		    if (subscriberType == SubscriberType.SpellsType || subscriberType == SubscriberType.GuardiansType)
		    {
		        NotificateSubscriber(SubscriberType.TotalCard);
		    }
		}

		public void RemoveCardIdFromCache(string cardId, SubscriberType subscriberType)
		{
			CacheUtil.RemoveCardIdFromCache(cardId, subscriberType.ToString());
			NotificateSubscriber(subscriberType);
            if (subscriberType == SubscriberType.SpellsType || subscriberType == SubscriberType.GuardiansType)
            {
                NotificateSubscriber(SubscriberType.TotalCard);
            }
		}

		/// <summary>
		/// Only the categories listed here have cached counts. Any other type, such as PvpEnable or
		/// MailBoxMessages, returns 0.
		/// </summary>
		public int GetCount(SubscriberType subscriberType)
		{
			switch (subscriberType)
			{
				case SubscriberType.Obelisks:
				case SubscriberType.SpellsType:
				case SubscriberType.GuardiansType:
				case SubscriberType.ChampionsType:
				case SubscriberType.Clan:
				case SubscriberType.ClanRaids:
				    return CacheUtil.GetCount(subscriberType.ToString());
                case SubscriberType.TotalCard:
			        // For example, 2 new guardians and 3 new spells give a total of 5.
			        return CacheUtil.GetCount(SubscriberType.GuardiansType.ToString())
			               + CacheUtil.GetCount(SubscriberType.SpellsType.ToString());
			}
			return 0;
		}
	}
}
