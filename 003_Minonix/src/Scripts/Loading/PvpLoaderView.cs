/*
 * PvP matchmaking loading screen built on StoneLoaderView. It keeps exactly one of five groups of
 * objects active (search, revenge wait, revenge refused, search succeeded, search failed) and
 * plays portal colour transitions and random silhouettes. A revenge countdown set through
 * RevengeRequestTime ticks down in Update and raises OnBotRefuseAction once it reaches
 * BotRevengeRefuseTime. The cancel button raises OnClickCancelAction. Hide is held back while the
 * PvpAnimation is still animating, and Update completes it later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Tutorials;
using Minonix.Client.Battle.Settings;
using Minonix.Client.Core;
using Minonix.Client.Gui.Animation;
using JetBrains.Annotations;
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Loading
{
    public class PvpLoaderView : StoneLoaderView
    {
        public event Action OnClickCancelAction;
        public event Action OnBotRefuseAction;

        private const string SiluetAnimation = "siluet_0";
        private const string EmptySiluet = "Empty_siluet";

        private const int SiluetNumbers = 7;

        [SerializeField, UsedImplicitly] private Animator _portalSiluet;
        [SerializeField, UsedImplicitly] private Animator _portalAnimator;

        [SerializeField, UsedImplicitly] private tk2dUIItem _cancelButton;
        [SerializeField, UsedImplicitly] private PvpAnimation _pvpAnimation;
        [SerializeField, UsedImplicitly] private LocalizedText _title;
        [SerializeField, UsedImplicitly] private LocalizedText _description;
        [SerializeField, UsedImplicitly] private LocalizedText _titleSucceed;
        [SerializeField, UsedImplicitly] private LocalizedText _descriptionSucceed;
        [SerializeField, UsedImplicitly] private LocalizedText _revengeDescription;
        [SerializeField, UsedImplicitly] private LocalizedText _revengeCancelDescription;
        [SerializeField, UsedImplicitly] private Text _revengeTimerText;

        [SerializeField, UsedImplicitly] private GameObject[] _searchContent;
        [SerializeField, UsedImplicitly] private GameObject[] _onSearchCompleteContent;
        [SerializeField, UsedImplicitly] private GameObject[] _onSearchFailedContent;
        [SerializeField, UsedImplicitly] private GameObject[] _revengeContent;
        [SerializeField, UsedImplicitly] private GameObject[] _onRevengeContent;

        private List<GameObject[]> _contents;
        private bool _shouldHide;
        private Action _onHideLoaderAction;
        /// <summary>
        /// -1 means no countdown is running. Update skips all revenge timing while this is
        /// negative.
        /// </summary>
        private float _revengeRequestTime = -1;
        /// <summary>
        /// -1 means no bot refusal is scheduled. It goes back to -1 after firing, so the event runs
        /// at most once per countdown.
        /// </summary>
        private float _botRevengeRefuseTime = -1;

        /// <summary>
        /// Write-only. Set it before InitViewForRevenge so the timer text starts from the right
        /// number.
        /// </summary>
        public float RevengeRequestTime
        {
            set { _revengeRequestTime = value; }
        }

        public float BotRevengeRefuseTime
        {
            set { _botRevengeRefuseTime = value; }
        }

        public void InitViewForRevenge()
        {
            ActiveWindow(_revengeContent);

            // PlayAnimation waits one second before switching the portal state.
            StartCoroutine(PlayAnimation("Portal_Yellow_idle 0"));
            _revengeTimerText.text = Mathf.RoundToInt(_revengeRequestTime).ToString();
            _revengeDescription.UpdateValue(LocalizedTextKey.PvpRevengeWaitingDesc);

            // Opponent details are shown only when the app's battle settings are PvP settings. No
            // completion callback is passed here.
            var settings = App.Instance.BattleSettings as PvpBattleSettings;

            if (settings != null)
                _pvpAnimation.OnFind(null, settings.OpponentName, settings.OpponentScore);
        }

        public void InitPvpSearchView()
        {
            // The cancel button is offered only after the PvP tutorial is complete.
            _cancelButton.gameObject.SetActive(App.Instance.UserInfo.IsTutorialComplete(TutorialGroup.PvpTutorial));
            ActiveWindow(_searchContent);
            StartCoroutine(PlayAnimation("Portal_Blue_idle"));
        }

        public void SearchSuccess(Action callBack, string opponentName, int rank)
        {
            ActiveWindow(_onSearchCompleteContent);
            _portalAnimator.Play("Portal_Blue_to_Yellow 0");
            _titleSucceed.UpdateValue(LocalizedTextKey.PvpSearchSuccessTitle);
            _descriptionSucceed.UpdateValue(LocalizedTextKey.PvpSearchSuccessDesc);
            _pvpAnimation.OnFind(callBack, opponentName, rank);
        }

        public void RevengeCancel(bool userCancel, Action onSearchFailed, bool force = true)
        {
            _cancelButton.gameObject.SetActive(false);

            // Clearing this lets a held-back Hide go ahead on the next Update.
            _pvpAnimation.IsAnimateNow = false;

            // A user cancel calls onSearchFailed at once and changes no content. Otherwise the
            // portal turns purple, at once if force is set and after one second if not, the
            // refused content shows, and onSearchFailed runs three seconds later.
            if (userCancel)
            {
                if (onSearchFailed != null) onSearchFailed();
            }
            else
            {
                if (force)
                    _portalAnimator.Play("Portal_yellow_to_Purpure 0");
                else
                    StartCoroutine(PlayAnimation("Portal_yellow_to_Purpure 0"));

                ActiveWindow(_onRevengeContent);
                _revengeCancelDescription.UpdateValue(LocalizedTextKey.PvpRevengeRefusedDesc);
                StartCoroutine(CallEventAfterSeconds(onSearchFailed, 3f));
            }
        }


        public void SearchFailed(Action onSearchFailed)
        {
            ActiveWindow(_onSearchFailedContent);

            _portalAnimator.Play("Portal_Blue_to_Purpure 0");

            _title.UpdateValue(LocalizedTextKey.PvpSearchFailTitle);
            _description.UpdateValue(LocalizedTextKey.PvpSearchFailDesc);
            // Gives the failure screen three seconds on display before the callback runs.
            StartCoroutine(CallEventAfterSeconds(onSearchFailed, 3.0f));
        }

        public override void Hide(Action onComplete)
        {
            // While the opponent animation runs, the callback is stored and Update calls base.Hide
            // once IsAnimateNow turns false. A second call in that time replaces the stored
            // callback.
            if (!_pvpAnimation.IsAnimateNow)
            {
                base.Hide(onComplete);
            }
            else
            {
                _shouldHide = true;
                _onHideLoaderAction = onComplete;
            }
        }

        protected override void Update()
        {
            if (_portalSiluet.gameObject.activeSelf)
            {
                var currentAnimation = _portalSiluet.GetCurrentAnimatorClipInfo(0);
                if (currentAnimation != null && currentAnimation.Length > 0 &&
                    currentAnimation[0].clip.name == EmptySiluet)
                {
                    // Runs when the silhouette animator reaches its empty clip. Range excludes its
                    // upper bound, so the state played is one of "siluet_01" to "siluet_07".
                    _portalSiluet.Play(SiluetAnimation + UnityEngine.Random.Range(1, SiluetNumbers + 1));
                }
            }

            if (_shouldHide && !_pvpAnimation.IsAnimateNow)
            {
                _shouldHide = false;
                base.Hide(_onHideLoaderAction);
            }

            // Once the countdown drops below zero, later frames return here and the timer stops.
            if (_revengeRequestTime < 0) return;

            _revengeRequestTime -= Time.deltaTime;
            // Negative values are not shown, so the text stops at 0.
            if (_revengeRequestTime >= 0)
            {
                _revengeTimerText.text = Mathf.RoundToInt(_revengeRequestTime).ToString();
            }

            // For example, with RevengeRequestTime 30 and BotRevengeRefuseTime 20, the text counts
            // down from 30 and OnBotRefuseAction fires once, about ten seconds in.
            if (_botRevengeRefuseTime >= 0 && _revengeRequestTime <= _botRevengeRefuseTime)
            {
                _botRevengeRefuseTime = -1;
                if (OnBotRefuseAction != null) OnBotRefuseAction();
            }
        }

        void Awake()
        {
            // ActiveWindow compares groups by reference. Each field must be its own array and must
            // be registered here before any window is activated.
            _contents = new List<GameObject[]>();
            _contents.Add(_searchContent);
            _contents.Add(_revengeContent);
            _contents.Add(_onRevengeContent);
            _contents.Add(_onSearchCompleteContent);
            _contents.Add(_onSearchFailedContent);
        }

        private IEnumerator CallEventAfterSeconds(Action callback, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (callback != null)
                callback();
        }

        private IEnumerator PlayAnimation(string animationName)
        {
            yield return new WaitForSeconds(1);
            _portalAnimator.Play(animationName);
        }

        /// <summary>
        /// Every other group is switched off first and the requested one switched on last. So an
        /// object that belongs to more than one group ends up active.
        /// </summary>
        private void ActiveWindow(GameObject[] window)
        {
            for (int i = 0; i < _contents.Count; i++)
            {
                if (window != _contents[i])
                    SetContentActivity(_contents[i], false);
            }
            SetContentActivity(window, true);
        }

        private void SetContentActivity(GameObject[] arr, bool isActive)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i].SetActive(isActive);
            }
        }

        void OnEnable()
        {
            // Subscribing on enable pairs with the unsubscribe in OnDisable, so the handler is not
            // added twice.
            _cancelButton.OnClick += OnCancel;
        }

        void OnCancel()
        {
            // The handler unsubscribes itself, so a click counts only once per enable. It also
            // stops the revenge countdown.
            _cancelButton.OnClick -= OnCancel;
            _revengeRequestTime = -1;
            _cancelButton.gameObject.SetActive(false);
            if (OnClickCancelAction != null) OnClickCancelAction();
        }

        void OnDisable()
        {
            _cancelButton.OnClick -= OnCancel;
            // Clears every subscriber, so listeners must subscribe again after the view is
            // re-enabled. OnBotRefuseAction is not cleared.
            OnClickCancelAction = null;
            _revengeRequestTime = -1;
            _botRevengeRefuseTime = -1;
        }
    }
}
