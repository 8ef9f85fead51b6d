/*
 * Reward reveal used inside the win panel. StartShow flies the view from the screen centre back to
 * its place while growing it, then begins revealing reward items.
 */
using Minonix.Client.Gui.Views.Elements;
using Minonix.Client.Gui.Views.Rewards;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup
{
    public class BattleResult : RewardsController
    {
        private Vector3 _startPosition;

        public void ContinueShowRewards()
        {
            ShowNext(1);
        }

        public void ContinueShowRewards(int step)
        {
            // Assumes the list has at least one item; the tutorial step goes to the first.
            RewardList.Items[0].ShowTutorial(step);
        }

        [UsedImplicitly]
        protected override void OnEnable()
        {
            RewardList.ItemClicked += BattleRewardElementAnimationComplete;
        }

        protected override void StartShow()
        {
            _startPosition = ViewTransform.localPosition;
            ViewTransform.position = CenterTransform.position;
            // Example: the view starts at 0.01 scale on CenterTransform and, after a 0.4 s delay,
            // reaches scale 1 at its recorded local position 0.4 s later.
            ViewTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

            var tween = new GoTweenConfig();
            tween.delay = 0.4f;
            tween.localPosition(_startPosition, false);
            tween.scale(1f, false);
            tween.setEaseType(GoEaseType.BackOut);

            tween.onComplete((t) =>
            {
                ShowNext(0);
            });

            Go.to(ViewTransform, 0.4f, tween);
        }
    }
}
