/*
 * Picks which clan membership action a yes/no confirmation popup asks about.
 */
namespace Minonix.Client.Gui.Views.Popup.YesNo
{
	public enum YesNoPopupType
	{
		DeletePlayerFromClan,
		ChangeClanLeader,
		PromoteClanMember,
		LeaveClan,
		DemoteClanMember,
	}
}
