/*
 * Panel for a won PvE battle, shown in two stages. Show plays only the progress bar.
 * ShowSecondWave starts the reward reveal and, when it reports completion, brings in the continue
 * and replay buttons, attaching their one-shot handlers after the slide. Hide detaches the
 * completion handler and hides the buttons.
 */
using DG.Tweening;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup.Win
{
    public class PveWinContent : BattleEndContent
    {
        [UsedImplicitly]
        [SerializeField]
        private BattleResult _battleResult;

        [UsedImplicitly]
        [SerializeField]
        private BattleEndProgressBar _battleEndProgressBar;

        [UsedImplicitly]
        [SerializeField]
        private GameObject _btnsGameObject;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _continueButton;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _replayButton;

        private BattleReward _battleReward;

        public BattleResult BattleResult
        {
            get { return _battleResult; }
        }

        public tk2dUIItem ContinueButton
        {
            get { return _continueButton; }
        }

        public override void Init(BattleReward response, params object[] list)
        {
            _battleReward = response;
        }

        public override void Show()
        {
            _battleEndProgressBar.Show(_battleReward);
        }

        public override void ShowSecondWave()
        {
            // The reward view is initialised from the stored reward each time the second stage
            // starts.
            _battleResult.Init(_battleReward, false);
            _battleResult.OnCompleteShowAction += OnCompleteShowBattleResult;
            _battleResult.Show();
        }

        private void OnCompleteShowBattleResult()
        {
            // The reveal may finish after the panel is destroyed; the buttons are then left alone.
            if (IsDestroyed)
            {
                return;
            }
            
            _battleResult.OnCompleteShowAction -= OnCompleteShowBattleResult;
            _btnsGameObject.SetActive(true);

            // Handlers are attached only after the buttons finish sliding in, so no click fires
            // mid-slide.
            Go.from(_btnsGameObject.transform, BattleEndPopup.ShowBtnsTime, new GoTweenConfig().position(Vector3.down * 5, true).setEaseType(GoEaseType.BackOut).onComplete((tween) =>
            {
                _continueButton.OnClick += OnContinueButtonClick;
                _replayButton.OnClick += OnTryAgainButtonClick;
            }));
        }

        protected override void OnContinueButtonClick()
        {
            // Detached first so a second click cannot repeat the continue.
            _continueButton.OnClick -= OnContinueButtonClick;
            base.OnContinueButtonClick();
        }

        protected override void OnTryAgainButtonClick()
        {
            _replayButton.OnClick -= OnTryAgainButtonClick;
            base.OnTryAgainButtonClick();
        }

        public override void Hide()
        {
            // Detaching here stops a reveal that finishes after Hide from showing the buttons
            // again.
            _battleResult.OnCompleteShowAction -= OnCompleteShowBattleResult;
            _btnsGameObject.SetActive(false);
            base.Hide();
        }
    }
}
