/*
 * Data for the boss win popup: the battle reward it displays, and an IsDebug flag that makes
 * Continue navigate to the clans screen instead of loading a scene.
 */
using Minonix.Client.Gui.Services;
using JetBrains.Annotations;

namespace Minonix.Client.Gui.Views.Screens.Clans.Popup.BossWin
{
	[UsedImplicitly]
	public class ClanBossWinPopupData : IValueObject
	{
		public ClanBossWinPopupData()
		{
		}

		public string Name { get; set; }
		public bool IsDebug { get; set; }
		public BattleReward BattleReward { get; set; }
	}
}
