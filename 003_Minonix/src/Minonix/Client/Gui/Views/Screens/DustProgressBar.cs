/*
 * Shows the dust a card upgrade needs against the dust the user holds, and plays the spend
 * animation. Init sets the bar fill, texts and buy button from the wallet and CurrentCount.
 * Animate slides the numbers, then AnimateProgressNumbers counts the total to the current wallet
 * value, drains the bar and starts particles. If the drain ends while _isAnimateNow is still set,
 * the numbers fade and OnAnimationComplete fires. ResetAnimationChanges runs on both enable and
 * disable and restores position, scale and colors.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens
{
    public class DustProgressBar : MonoBehaviour
    {
        public Action OnAnimationComplete { get; set; }

        [SerializeField]
        private GameObject _dustParticles;
        [SerializeField]
        private GameObject _flyingToStatsParticles;

        [SerializeField]
        private tk2dUIProgressBar _dustProgressBar;

        [SerializeField]
        private DustButton _dustButton;

        public DustButton DustButton
        {
            get { return _dustButton; }
        }

        [SerializeField]
        private ProgressSettings _progressSettings;

        [SerializeField]
        private AnimationDuration _animationDurations;

        [SerializeField]
        private Text _dustDescriptionText;

        [SerializeField]
        private Text _congratulationText;

        public int CurrentCount { get; set; }

        public int GuardIdentifier { get; set; }

        /// <summary>
        /// Restored by ResetAnimationChanges. Awake sets all three, and OnEndValueChange overwrites
        /// the color and outline color from the first delimiter number and outline before fading
        /// them.
        /// </summary>
        private Color _defaultColor;
        private Color _defaultCongratulationColor;
        private Color _defaultOutlineColor;

        /// <summary>
        /// Set by Animate and cleared by reset, so a drain that completes after a reset neither
        /// fades numbers nor fires OnAnimationComplete.
        /// </summary>
        private bool _isAnimateNow;

        /// <summary>
        /// Absolute local x that the number group moves to in Animate; reset puts it back at zero.
        /// </summary>
        private float _moveTextDustBarStep = -60;
        private Color _unvisibleColor = new Color(0, 0, 0, 0);

        private void Awake()
        {
            _defaultColor = _progressSettings.DustCount.color;
            _defaultOutlineColor = _progressSettings.ProgressTotalWithDelimetrOutlines[0].effectColor;
            _defaultCongratulationColor = _congratulationText.color;
            _congratulationText.color = _unvisibleColor;
        }

        /// <summary>
        /// CurrentCount is the dust required. With enough dust, the bar is full and the button is
        /// disabled. Otherwise the fill is held over required: 40 of 100 gives neededDust 60 and a
        /// fill of (100 - 60) / 100 = 0.4. Holding none gives 0 and hides the bar. The button then
        /// gets the shortfall and card id, and Init itself is its close callback, so the bar is
        /// recomputed after the popup closes.
        /// </summary>
        public void Init()
        {
            var heroDust = App.Instance.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Dust);
            var guardProgress = CurrentCount;
            var valueForProgressBar = 0f;

            if (heroDust >= guardProgress)
            {
                _dustProgressBar.gameObject.SetActive(true);
                _dustProgressBar.SetValue(1, true, _animationDurations.DustBarProgress);
                _dustButton.IsEnable = false;
            }
            else
            {
                var neededDust = guardProgress - heroDust;
                valueForProgressBar = (float) (guardProgress - neededDust)/guardProgress;

                if (valueForProgressBar == 0)
                {
                    _dustProgressBar.gameObject.SetActive(false);
                }
                else
                {
                    _dustProgressBar.gameObject.SetActive(true);
                    _dustProgressBar.SetValue(valueForProgressBar, true, _animationDurations.DustBarProgress);
                }

                _dustButton.IsEnable = true;
                _dustButton.NeedDust = neededDust;
                _dustButton.CallbackAction = Init;
                _dustButton.CardIdForUpgrade = GuardIdentifier;
            }

            _progressSettings.TotalDustCount.CurrentValue = heroDust;
            _progressSettings.TotalDustCount.TextMesh.text = heroDust.ToString();
            _progressSettings.DustCount.text = CurrentCount.ToString();
        }

        public void Animate(Action onCompleteAction)
        {
            _isAnimateNow = true;

            // Moves the number group over MoveAllNumbers, then starts the counting stage.
            Go.to(_progressSettings.ProgressNumbers.transform, _animationDurations.MoveAllNumbers, new GoTweenConfig()
                .localPosition(new Vector3(_moveTextDustBarStep, 0, 0))
                .setEaseType(GoEaseType.Linear)
                .onComplete(tween => AnimateProgressNumbers(onCompleteAction))
                );
        }

        /// <summary>
        /// Sets the bar to 1 if it isn't full before starting the drain to 0. OnCompleteAction is
        /// called at the end of this method, right after the drain starts, not when it ends; the
        /// drain's end is reported through OnAnimationComplete.
        /// </summary>
        private void AnimateProgressNumbers(Action OnCompleteAction)
        {
            if (_dustProgressBar.Value != 1)
                _dustProgressBar.SetValue(1, false, 4);

            _progressSettings.TotalDustCount.ChangeTime = _animationDurations.ChangeNumberSpeedTime;
            _progressSettings.TotalDustCount.EndValueChanged += OnEndValueChange;
            _progressSettings.TotalDustCount.Value = App.Instance.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Dust);

            Go.to(_progressSettings.DustCount.transform, _animationDurations.ScaleCurrentProgress,
                new GoTweenConfig().scale(new Vector3(1.2f, 1.2f, 1.2f)));

            _dustProgressBar.SetValue(0, true, _animationDurations.DustBarProgress, DustProgressBarOnProgressComplete);

            _dustParticles.SetActive(true);
            _flyingToStatsParticles.SetActive(true);

            if (OnCompleteAction != null)
                OnCompleteAction();
        }

        /// <summary>
        /// Fades only DustCount and its outline; the total numbers are faded in OnEndValueChange.
        /// </summary>
        private void DustProgressBarOnProgressComplete()
        {
            if (!_isAnimateNow)
                return;

            _dustParticles.SetActive(false);
            _flyingToStatsParticles.SetActive(false);

            Go.to(_progressSettings.DustCount, _animationDurations.HideNumbers,
                new GoTweenConfig().colorProp("color", _unvisibleColor).setEaseType(GoEaseType.Linear));
            Go.to(_progressSettings.DustCountOutline, _animationDurations.HideNumbers,
                new GoTweenConfig().colorProp("effectColor", _unvisibleColor).setEaseType(GoEaseType.Linear));

            if (OnAnimationComplete != null)
                OnAnimationComplete();
        }

        /// <summary>
        /// Runs once per Animate. It unsubscribes, records the current delimiter colors as the
        /// defaults for reset, then fades every delimiter number and outline.
        /// </summary>
        private void OnEndValueChange(BaseDynamicText text)
        {
            _progressSettings.TotalDustCount.EndValueChanged -= OnEndValueChange;
            _defaultColor = _progressSettings.ProgressTotalWithDelimetrNumbers[0].color;
            _defaultOutlineColor = _progressSettings.ProgressTotalWithDelimetrOutlines[0].effectColor;

            foreach (var delimiterNumber in _progressSettings.ProgressTotalWithDelimetrNumbers)
            {
                Go.to(delimiterNumber, _animationDurations.HideNumbers,
                    new GoTweenConfig().colorProp("color", _unvisibleColor).setEaseType(GoEaseType.Linear));
            }

            foreach (var shadow in _progressSettings.ProgressTotalWithDelimetrOutlines)
            {
                Go.to(shadow, _animationDurations.HideNumbers,
                    new GoTweenConfig().colorProp("effectColor", _unvisibleColor).setEaseType(GoEaseType.Linear));
            }
        }

        /// <summary>
        /// Puts the numbers back at zero offset and unit scale and restores their colors. The bar
        /// value and total text are left for Init to set.
        /// </summary>
        public void ResetAnimationChanges()
        {
            _isAnimateNow = false;

            _dustParticles.SetActive(false);
            _flyingToStatsParticles.SetActive(false);

            _progressSettings.ProgressNumbers.transform.localPosition = Vector3.zero;

            _progressSettings.DustCount.transform.localScale = Vector3.one;
            _progressSettings.DustCount.color = _defaultColor;
            _progressSettings.DustCountOutline.effectColor = _defaultOutlineColor;

            foreach (var delimiterNumber in _progressSettings.ProgressTotalWithDelimetrNumbers)
            {
               delimiterNumber.color = _defaultColor;
            }

            foreach (var shadow in _progressSettings.ProgressTotalWithDelimetrOutlines)
            {
                shadow.effectColor = _defaultOutlineColor;
            }
        }

        /// <summary>
        /// Fades the description out, then the congratulation in, each over a third of
        /// DustBarProgress; 1.2 s gives 0.4 s per step.
        /// </summary>
        public void ShowCongratulationText()
        {
            Go.to(_dustDescriptionText, _animationDurations.DustBarProgress/3, new GoTweenConfig().colorProp("color", _unvisibleColor).setEaseType(GoEaseType.Linear).onComplete( t =>
            {
                Go.to(_congratulationText, _animationDurations.DustBarProgress/3,
                    new GoTweenConfig().colorProp("color", _defaultCongratulationColor).setEaseType(GoEaseType.Linear));
            }));
        }

        /// <summary>
        /// Runs the reverse order, each step over a quarter of DustBarProgress; the description
        /// returns to _defaultColor.
        /// </summary>
        public void HideCongratulationText()
        {
            Go.to(_congratulationText, _animationDurations.DustBarProgress/4,
                new GoTweenConfig().colorProp("color", _unvisibleColor).setEaseType(GoEaseType.Linear).onComplete(t =>
                {
                    Go.to(_dustDescriptionText,  _animationDurations.DustBarProgress/4,
                        new GoTweenConfig().colorProp("color", _defaultColor).setEaseType(GoEaseType.Linear));
                }));
        }
        
        [Serializable]
        protected struct AnimationDuration
        {
            [Header("Duration")]
            public float MoveAllNumbers;
            public float ScaleCurrentProgress;
            public float ChangeNumberSpeedTime;
            public float HideNumbers;
            public float DustBarProgress;
        }

        /// <summary>
        /// Awake reads index 0 of the outline array and OnEndValueChange reads index 0 of both
        /// delimiter arrays, so each needs at least one entry.
        /// </summary>
        [Serializable]
        protected struct ProgressSettings
        {
            public GameObject ProgressNumbers;
            public Text[] ProgressTotalWithDelimetrNumbers;
            public Outline[] ProgressTotalWithDelimetrOutlines;
            public DynamicUGuiText TotalDustCount;
            public Text DustCount;
            public Outline DustCountOutline;
        }

        /// <summary>
        /// Each enable starts with the congratulation hidden, the description visible and the
        /// animation changes undone.
        /// </summary>
        private void OnEnable()
        {
            _congratulationText.color = _unvisibleColor;
            _dustDescriptionText.color = _defaultColor;
            ResetAnimationChanges();
        }

        private void OnDisable()
        {
            // Also drops a pending count-up subscription and clears the button's gem cost before
            // resetting.
            Go.killAllTweensWithTarget(this);
            _progressSettings.TotalDustCount.EndValueChanged -= OnEndValueChange;
            DustButton.DustGemsCost = 0;
            _congratulationText.color = _unvisibleColor;
            _dustDescriptionText.color = _defaultColor;
            ResetAnimationChanges();
        }
    }
}
