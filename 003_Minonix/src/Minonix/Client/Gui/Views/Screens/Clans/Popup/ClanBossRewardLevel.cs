/*
 * Ranks clan boss rewards, with High at zero and Low at two, so a lower number means a higher
 * reward.
 */
namespace Minonix.Client.Gui.Views.Screens.Clans.Popup
{
	public enum ClanBossRewardLevel
	{
		High   = 0,
		Medium = 1,
		Low    = 2	
	}
}
