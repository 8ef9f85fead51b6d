/*
 * Runs the special-mission victory panel. Show only activates the panel. ShowSecondWave
 * initialises the shared BattleResult widget with the reward and plays it. When the widget reports
 * completion, the continue button is activated and slid up, and its click handler is wired only
 * after the slide.
 */
using Minonix.Client.Gui.Widgets;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup.Win
{
    public class SpecialMissionWinContent : BattleEndContent
    {
        [UsedImplicitly] [SerializeField] private BattleResult _battleResult;
        [UsedImplicitly] [SerializeField] private GameObject _specialMissionGameObject;
        [UsedImplicitly] [SerializeField] private tk2dUIItem _continueButton;

        private BattleReward _battleReward;

        public override void Init(BattleReward response, params object[] list)
        {
            _battleReward = response;
        }

        public override void Show()
        {
            _specialMissionGameObject.SetActive(true);
        }

        public override void Hide()
        {
            // Unsubscribes here too, in case the panel hides before the result animation
            // completes.
            _battleResult.OnCompleteShowAction -= OnCompleteShowBattleResult;
            _specialMissionGameObject.SetActive(false);
            _continueButton.gameObject.SetActive(false);
            base.Hide();
        }

        public override void ShowSecondWave()
        {
            // The reward is initialised here rather than in Init, so the widget uses the value
            // Init stored. The second argument is passed as true.
            _battleResult.Init(_battleReward, true);
            // Subscribes before Show, so the completion callback is not missed.
            _battleResult.OnCompleteShowAction += OnCompleteShowBattleResult;
            _battleResult.Show();
        }

        private void OnCompleteShowBattleResult()
        {
            // The completion callback can arrive after this object is destroyed. Returning early
            // avoids touching its destroyed button.
            if (IsDestroyed)
            {
                return;
            }

            _battleResult.OnCompleteShowAction -= OnCompleteShowBattleResult;
            _continueButton.gameObject.SetActive(true);

            // Slides the button from 5 units below its place. The click handler is attached only
            // when the tween ends, so an early tap does nothing.
            Go.from(_continueButton.transform,
                BattleEndPopup.ShowBtnsTime,
                new GoTweenConfig()
                    .position(Vector3.down * 5f, true)
                    .setEaseType(GoEaseType.BackOut)
                    .onComplete(tween =>
                    {
                        _continueButton.OnClick += OnContinueButtonClick;
                    }));
        }

        protected override void OnContinueButtonClick()
        {
            // Removed before the base call, so repeated clicks cannot continue twice.
            _continueButton.OnClick -= OnContinueButtonClick;
            base.OnContinueButtonClick();
        }
    }
}
