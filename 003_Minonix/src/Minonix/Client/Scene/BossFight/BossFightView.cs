/*
 * Plays the boss fight animation for a fixed 23 seconds, then stops the animator and opens the
 * BossWinPopup view with data taken from the BossFight scene context. A skip button appears after
 * two seconds and tweens into place before it accepts clicks. Clicking it ends the sequence early
 * and sends a skip statistics event. The _skipped flag makes the popup open only once and stops
 * the Update countdown.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.WorldBoss.Popups.BossWin;
using Minonix.Client.Scene.Context;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Scene.BossFight
{
    public sealed class BossFightView : View
    {
        private const float WaitTime = 23.0f;
        private const float ShowSkipWaitTime = 2.0f;
        
        [UnityEngine.SerializeField, JetBrains.Annotations.UsedImplicitly] private tk2dUIItem _skipButton;
        [UnityEngine.SerializeField, JetBrains.Annotations.UsedImplicitly] private Animator _animator;

        [Inject, JetBrains.Annotations.UsedImplicitly]
        public IViewManager ViewManager { get; private set; }
        
        [Inject, JetBrains.Annotations.UsedImplicitly]
        public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }

        private bool _skipped;
        private bool _showSkipBtn;
        private float _waitTime;
        private float _showSkipWaitTime;
        private BossWinPopupData _data;

        protected override void Awake()
        {
            base.Awake();
            _skipped = false;
            _showSkipBtn = false;
            _waitTime = WaitTime;
            _showSkipWaitTime = ShowSkipWaitTime;

            // PopHandler clears the context's handler, so this data is taken once. If no
            // AttackBossInfoHandler was pushed, _data stays null and the popup receives null.
            var mapContext = SceneLoader.Instance.GetContext("BossFight");
            var handler = mapContext.PopHandler() as AttackBossInfoHandler;
            if (handler != null)
            {
                _data = handler.WinPopupModel; 
            }
            
            _skipButton.gameObject.SetActive(false);
        }

        [JetBrains.Annotations.UsedImplicitly]
        private void Update()
        {
            if (_skipped)
            {
                return;
            }

            _waitTime -= Time.deltaTime;
            _showSkipWaitTime -= Time.deltaTime;
            
            // _showSkipBtn stops the button from being shown and tweened again on later frames.
            if (_showSkipWaitTime <= 0 && !_showSkipBtn)
            {
                ShowSkipButton();
            }
            
            if (_waitTime <= 0)
            {
                ShowWinPopup();
            }
        }

        private void ShowSkipButton()
        {
            _showSkipBtn = true;
            _skipButton.gameObject.SetActive(true);
            // The click handler is attached in onComplete, so the button cannot fire while it is
            // still animating in.
            Go.from(_skipButton.transform, 0.5f, new GoTweenConfig().position(Vector3.down * 5, true)
                .setEaseType(GoEaseType.BackOut).onComplete(t => { _skipButton.OnClick += OnSkip; }));
        }

        private void ShowWinPopup()
        {
            // Removing the handler and hiding the button come before the guard, so the button is
            // disabled whichever path arrives first.
            _skipButton.OnClick -= OnSkip;
            _skipButton.gameObject.SetActive(false);
            
            if (_skipped)
            {
                return;
            }

            _skipped = true;
            _animator.Stop();
            ViewManager.AddView("BossWinPopup", _data);
        }

        private void OnSkip()
        {
            ShowWinPopup();
            SendStatisticEventSignal.Dispatch(StatisticsEventType.WorldBossClickSkip, SendStatisticEventSignal.EmptyArgs);
        }
    }
}
