/*
 * Animates a reward view in: it starts shrunk at the center transform, grows back to its layout
 * position, and then begins showing reward entries from the first one.
 */
using UnityEngine;
using Minonix.Client.Gui.Views.Rewards;

namespace Minonix.Client.Gui.Views.ChestReward
{
	public class ChestResult : RewardsController
	{
		private Vector3 _startPosition;
	    protected override void StartShow()
	    {
	        // The layout position is saved before the view jumps to the center, so the tween can
	        // bring it back there.
	        _startPosition = ViewTransform.localPosition;
            ViewTransform.position = CenterTransform.position;
            ViewTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            var tweenConfig = new GoTweenConfig();
            tweenConfig.delay = 0.4f;
            tweenConfig.localPosition(_startPosition, false);
            tweenConfig.scale(1.0f, false);
            tweenConfig.setEaseType(GoEaseType.BackOut);
            tweenConfig.onComplete(tween =>
            {
                // Reward entries start only after the 0.4 s delay and the 0.4 s grow tween have
                // both finished.
                ShowNext(0);
            });
            Go.to(ViewTransform, 0.4f, tweenConfig);
        }
	}
}
