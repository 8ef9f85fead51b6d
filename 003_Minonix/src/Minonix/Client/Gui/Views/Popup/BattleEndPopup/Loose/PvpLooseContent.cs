/*
 * Panel for a lost PvP battle with continue and revenge buttons, the resulting rank and the rank
 * change. Init reads the revenge window and the rank numbers from the reward. Show enables revenge
 * and slides the buttons in, wiring clicks once the slide ends, and Update counts the window down
 * and disables revenge when it runs out. Either click detaches both handlers, so only one choice
 * is taken.
 */
using Minonix.Client.Gui.Core.tk2d;
using DG.Tweening;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using UnityEngine;
using UnityEngine.UI;
using Minonix.Client.Common;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup.Loose
{
    public class PvpLooseContent : BattleEndContent
    {
        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _continueButton;

        [UsedImplicitly]
        [SerializeField]
        private DisableableButton _revengeButton;

        [UsedImplicitly]
        [SerializeField]
        private Text _rankText;

        [UsedImplicitly]
        [SerializeField]
        private DynamicUGuiText _looseRankText;

        [UsedImplicitly]
        [SerializeField]
        private Transform _buttonsTransform;

        /// <summary>
        /// Seconds left in which revenge may be taken; counted down in Update.
        /// </summary>
        private float _revengeAvailabilityTime;

        public override void Init(BattleReward response, params object[] list)
        {
            _revengeAvailabilityTime = (float)response.RevengeAvailabilityTime.TotalSeconds;
            

            // Example: score 1200 and diff -25 show 1175 with -25 beside it; a zero diff shows
            // 1200 and hides the change text.
            if (response.PvpRankDiff != 0)
            {
                _rankText.text = (response.PvpInfo.Score + response.PvpRankDiff).ToString();
                _looseRankText.Value = response.PvpRankDiff;
            }
            else
            {
                _rankText.text = response.PvpInfo.Score.ToString();
                _looseRankText.gameObject.SetActive(false);
            }
        }

        public override void Show()
        {
            _buttonsTransform.gameObject.SetActive(true);
            _revengeButton.SetEnabled(true);

            // Removing first keeps a repeated Show from attaching the handlers twice.
            _continueButton.OnClick -= OnContinueButtonClick;
            _revengeButton.UiItem.OnClick -= OnRevengeButtonClick;

            Go.from(_buttonsTransform.transform, BattleEndPopup.ShowBtnsTime, new GoTweenConfig().position(Vector3.down * 5, true).setEaseType(GoEaseType.BackOut).onComplete((tween) =>
            {
                _continueButton.OnClick += OnContinueButtonClick;
                _revengeButton.UiItem.OnClick += OnRevengeButtonClick;
            }));
        }

        public override void ShowSecondWave()
        {
            
        }

        protected override void OnContinueButtonClick()
        {
            _continueButton.OnClick -= OnContinueButtonClick;
            _revengeButton.UiItem.OnClick -= OnRevengeButtonClick;

            base.OnContinueButtonClick();
        }

        protected override void OnRevengeButtonClick()
        {
            base.OnRevengeButtonClick();

            _revengeButton.UiItem.OnClick -= OnRevengeButtonClick;
            _continueButton.OnClick -= OnContinueButtonClick;
        }

        public override void Hide()
        {
            // Each button is only hidden when assigned.
            if (_continueButton != null)
            {
                _continueButton.gameObject.SetActive(false);
            }

            if (_revengeButton != null)
            {
                _revengeButton.gameObject.SetActive(false);
            }

            base.Hide();
        }

        private void Update()
        {
            // A window of zero or less never counts down, leaving the revenge button as Show
            // enabled it.
            if (_revengeAvailabilityTime <= 0)
            {
                return;
            }

            _revengeAvailabilityTime -= Time.deltaTime;
            // Example: a 30 second window disables revenge on the first frame after 30 seconds of
            // deltaTime have been subtracted.
            if (_revengeAvailabilityTime <= 0)
            {
                _revengeButton.SetEnabled(false);
            }
        }
    }
}
