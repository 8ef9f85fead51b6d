/*
 * Lists subscriber kinds for news notifications, valued from zero in declared order.
 */
namespace Minonix.Client.Notifications.NewsNotification
{
	public enum SubscriberType
	{
		Obelisks,
		SpellsType,
		GuardiansType,
		TotalCard,
		MailBoxMessages,
		PvpEnable,
		ChampionsType,
		Clan,
		ClanRaids,
		OpenClan,
		OpenClanRaid
	}
}
