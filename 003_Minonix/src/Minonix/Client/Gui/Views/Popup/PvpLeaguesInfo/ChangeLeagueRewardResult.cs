/*
 * Swings a reward view in before listing its rewards: it resets the reward list scale, tilts the
 * view and tweens it back upright.
 */
using Minonix.Client.Gui.Views.Rewards;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.PvpLeaguesInfo {
	public class ChangeLeagueRewardResult : RewardsController {
		protected override void StartShow() {
			RewardList.transform.localScale = Vector3.one;
			// Rotate is relative, adding 30 degrees about z. The tween brings the rotation back to
			// zero after a 0.4 s delay and over 0.4 s, then shows the first reward.
			ViewTransform.Rotate(new Vector3(0, 0, 30));
			var config = new GoTweenConfig();
			config.delay = 0.4f;
			config.rotation(Vector3.zero);
			config.setEaseType(GoEaseType.BackOut);
			config.onComplete(tween => {
				                  ShowNext(0);
			                  });

			Go.to(ViewTransform, 0.4f, config);
		}
	}
}
