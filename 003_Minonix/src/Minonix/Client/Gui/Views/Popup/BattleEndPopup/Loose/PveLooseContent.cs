/*
 * Panel for a lost PvE battle offering continue, try again and improve deck. Init keeps the reward
 * and hides the buttons. Show reveals the result text, progress bar and buttons, and attaches
 * click handlers only after the buttons finish sliding in. Each handler detaches itself, sends a
 * statistics event and reports through the signals the popup shared, while Hide detaches all three
 * and slides the buttons out before the base hide.
 */
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup.Loose
{
    public class PveLooseContent : BattleEndContent
    {
        [UsedImplicitly]
        [SerializeField]
        private BattleEndProgressBar _battleEndProgressBar;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _continueButton;
        
        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _tryAgainButton;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _improveDeckButton;

        [UsedImplicitly]
        [SerializeField]
        private Transform _buttonsTransform;

        [UsedImplicitly]
        [SerializeField]
        private GameObject _textGameObject;

        private BattleReward _battleReward;
        private SendStatisticEventSignal _sendStatisticEventSignal;

        [UsedImplicitly]
        private void Start()
        {
            // Created by the factory rather than injected, so the statistics signal is pulled from
            // the GUI context here.
            var crossContextInjectionBinder = GuiBootstrap.Instance.GuiContext.injectionBinder;
            _sendStatisticEventSignal = crossContextInjectionBinder.GetInstance<SendStatisticEventSignal>();
        }

        public override void Init(BattleReward value, params object[] list)
        {
            _battleReward = value;            
            _buttonsTransform.gameObject.SetActive(false);
        }
        
        public override void Show()
        {
            // The loss text is hidden when the battle was manually stopped.
            _textGameObject.SetActive(!_battleReward.ManuallyStopped);
            _battleEndProgressBar.Show(_battleReward);
            _buttonsTransform.gameObject.SetActive(true);

            // Buttons start 5 units below their place and spring up over 0.5 seconds; adding
            // handlers on completion keeps clicks from firing mid-animation.
            Go.from(_buttonsTransform.transform, 0.5f, new GoTweenConfig().position(Vector3.down * 5, true).setEaseType(GoEaseType.BackOut).onComplete((tween) =>
            {
                _continueButton.OnClick += OnContinueButtonClick;
                _tryAgainButton.OnClick += OnTryAgainButtonClick;

                _improveDeckButton.OnClick += ImproveDeckButtonOnClick;
            }));
        }

        private void ImproveDeckButtonOnClick()
        {
            _improveDeckButton.OnClick -= ImproveDeckButtonOnClick;

            _sendStatisticEventSignal.Dispatch(StatisticsEventType.FailLevelImproveDeck);

            // Reported as a continue with the PveLooseImproveDeck type, which the mediator turns
            // into the ImproveDeck event.
            OnContinueClick.Dispatch(BattleEndContentType.PveLooseImproveDeck);
        }

        public override void ShowSecondWave()
        {
            
        }
        
        public override void Hide()
        {
            _continueButton.OnClick -= OnContinueButtonClick;
            _tryAgainButton.OnClick -= OnTryAgainButtonClick;

            _improveDeckButton.OnClick -= ImproveDeckButtonOnClick;

            Go.to(_buttonsTransform.transform, 0.5f, new GoTweenConfig().position(Vector3.down * 5, true).setEaseType(GoEaseType.BackIn).onComplete((tween) =>
            {
                // The base hide waits until the buttons have slid away.
                base.Hide();
            }));
        }

        protected override void OnTryAgainButtonClick()
        {
            base.OnTryAgainButtonClick();

            _tryAgainButton.OnClick -= OnTryAgainButtonClick;
            _sendStatisticEventSignal.Dispatch(StatisticsEventType.FailLevelReplay);
        }

        protected override void OnContinueButtonClick()
        {
            _continueButton.OnClick -= OnContinueButtonClick;
            _sendStatisticEventSignal.Dispatch(StatisticsEventType.FailLevelMap);

            // The base handler is not called; the PveLoose type is dispatched here.
            OnContinueClick.Dispatch(BattleEndContentType.PveLoose);
        }
    }
}
