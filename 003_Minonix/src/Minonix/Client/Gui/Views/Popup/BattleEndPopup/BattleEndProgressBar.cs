/*
 * Shows the player's level, the fill toward the next level and the coins and dust won once the
 * battle ends. Show pops the bar in and resets both counters. It then reads level and XP from the
 * first level-up reward when the battle produced any, or otherwise from the user's current
 * progress.
 */
using Minonix.Client.Common;
using Minonix.Client.Common.Models.Progress;
using Minonix.Client.Core;
using DG.Tweening;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using UnityEngine;
using LevelInfo = Minonix.Client.Common.Models.Progress.LevelInfo;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup
{
	public class BattleEndProgressBar : MonoBehaviour
	{
		[UsedImplicitly]
		[SerializeField]
		private Text _level;

		[UsedImplicitly]
		[SerializeField]
		private tk2dUIProgressBar _levelProgress;

		[UsedImplicitly]
		[SerializeField]
		private DynamicUGuiText _coinsText;

		[UsedImplicitly]
		[SerializeField]
		private DynamicUGuiText _dustText;

		public void Show(BattleReward battleReward)
		{
            gameObject.SetActive(true);
           	// Grows from a tenth of its size to its current scale over 0.1 seconds.
           	Go.from(transform, 0.1f, new GoTweenConfig().scale(new Vector3(0.1f, 0.1f, 0.1f), false));


            if (_coinsText != null)
            {
                // Counters start from 0 before the reward amounts are assigned at the end.
                _coinsText.Clear(0, false);
            }

            if (_dustText != null)
            {
                _dustText.Clear(0, false);
            }

		    if (App.Instance.UserInfo.LevelupRewards != null)
		    {
                // Only the first level-up reward is read; its XP and level build the progress
                // shown.
                var progress = new UserProgress(App.Instance.UserInfo.LevelupRewards[0].Xp, new LevelInfo(App.Instance.UserInfo.LevelupRewards[0].Level));
                _level.text = progress.LevelInfo.Level.ToString();

		        // With no next-level XP the bar is set full at once instead of animating over 4
		        // seconds.
		        if (progress.LevelInfo.NextLevelXp <= 0)
		        {
		            _levelProgress.Value = 1;
		        }
		        else
		        {
		            _levelProgress.SetValue(progress.Progress, true, 4f, null);
		        }
		    }
            else
            {
                var progress = App.Instance.UserInfo.Progress;
                _level.text = progress.LevelInfo.Level.ToString();

                if (progress.LevelInfo.NextLevelXp <= 0)
                {
                    _levelProgress.Value = 1;
                }
                else
                {
                    _levelProgress.SetValue(progress.Progress, true, 4f, null);
                }
            }

            if (_coinsText != null)
            {
                _coinsText.Value = battleReward.Coins;
            }

		    if (_dustText != null)
		    {
		        _dustText.Value = battleReward.Dust;
		    }
        }
	}
}
