/*
 * Chest reward view for the PvP win that never scales its chest and whose TakeReward does nothing.
 * The first ShowRewards call stores the rewards and starts the StartShow coroutine; later calls
 * pass straight to the base.
 */
using Minonix.Client.Common.Models.Progress;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup.Loose;
using DG.Tweening;
using Motor.Protocol.Messages;
using UnityEngine;
using Minonix.Client.Gui.Views.Popup.InviteFriends;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup.Win
{
	public class PvpWinChestRewardView : ChestRewardView
	{
		private bool _startShow;

		public void Awake()
		{
			ScaleChest = false;
		}

		public override void ShowRewards(UserReward rewards)
		{
			_rewards = rewards;

			if (!_startShow)
			{
				_startShow = true;
				StartCoroutine(StartShow());
			}
			else
			{
				base.ShowRewards(_rewards);
			}
		}

		protected override void TakeReward()
		{
			
		}
	}
}
