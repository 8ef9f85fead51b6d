/*
 * Drives a timed reward chest on the map. Init reads App.UserInfo.CurrentChest and sets the
 * sprites and the idle or ready animation. Update counts down to TimeToOpen, then switches the
 * chest to the ready state and wires its button. A click raises OnClickSignal; the mediator reacts
 * by fetching a BattleReward, or by using the test reward. Meanwhile StartShow moves the chest to
 * the center and opens it, and ShowRewards displays the rewards only after both the reward and the
 * opening animation are ready. Claiming applies the reward to UserInfo, and StartHide shrinks the
 * chest back and calls Init again for the next chest.
 */
using System;
using System.Collections;
using JetBrains.Annotations;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Map;
using Minonix.Client.Statistics.Events;
using Minonix.Utils.Logger;
using UnityEngine;
using SmartLocalization;
using SmartLocalization.Editor;
using Scripts.Common;
using strange.extensions.mediation.impl;
using Minonix.Client.Scripts.Core.Services;
using strange.extensions.signal.impl;
using Motor.Protocol.Messages;

namespace Minonix.Client.Gui.Views.ChestReward
{
    public class ChestView : global::Scripts.Common.View
    {
        private const string ChestStart = "chest_start";
        private const string ChestOpen = "chest_open";
        private const string ChestIdle = "chest_idle";
        private const string ChestReady = "chest_ready";
        private const string ChestClose = "chest_end";

        [Inject] public IApp App { get; set; }

        [UsedImplicitly, SerializeField] private Animator _animator;
        [UsedImplicitly, SerializeField] private LocalizedText _timerText;
        [UsedImplicitly, SerializeField] private tk2dUIItem _chestBtn;
        [UsedImplicitly, SerializeField] private SpriteRenderer _tors;
        [UsedImplicitly, SerializeField] private SpriteRenderer _top;
        [UsedImplicitly, SerializeField] private SpriteRenderer _open;
        [UsedImplicitly, SerializeField] private Transform _centerTransform;
        [UsedImplicitly, SerializeField] private BlockScreen _blockScreen;
        [UsedImplicitly, SerializeField] private ChestResult _chestResult;
        [UsedImplicitly, SerializeField] private RewardParams[] _rewardParams;
        [SerializeField] private tk2dUIItem _claimBtn;
        /// <summary>
        /// Holds the rewards from ShowRewards until they are claimed. It is cleared in
        /// BackgroundOnClick, and ShowContinueButton checks it to decide whether to wire the claim
        /// button.
        /// </summary>
        private BattleReward _rewards;
        /// <summary>
        /// Set when the opening animation in StartShow finishes, and cleared once rewards are shown
        /// or on a null reward.
        /// </summary>
        private bool _isCanStartShowRewards;
        private Transform _currentTransform;
        private TimeSpan _time;
        /// <summary>
        /// True once the chest is ready. It stops Update from recounting the timer and from calling
        /// SetReadyState again each frame.
        /// </summary>
        private bool _isEndTime;
        private OrthoCameraController _cameraController;

        /// <summary>
        /// Caches transform on first access so later reads reuse the stored reference.
        /// </summary>
        Transform CurrentTransform
        {
            get
            {
                if (_currentTransform == null)
                {
                    _currentTransform = transform;
                }
                return _currentTransform;
            }
        }

        public OrthoCameraController CameraController
        {
            set { _cameraController = value; }
        }

        public tk2dUIItem ChestBtn
        {
            get { return _chestBtn; }
        }

        public ChestResult ChestResult
        {
            get { return _chestResult; }
        }

        public BlockScreen BlockScreen
        {
            get { return _blockScreen; }
        }

        public Signal OnClickSignal = new Signal();

        public void Init ()
        {
            // Activates the grandparent object first, so the chest is visible for the checks
            // below. When there is no chest, the grandparent is switched off again.
            transform.parent.parent.gameObject.SetActive(true);
            if (_blockScreen.isActiveAndEnabled)
            {
                _blockScreen.SetBlock(0, 0.2f);
            }
            CurrentTransform.localPosition = Vector3.zero;
            if (App.UserInfo.CurrentChest == null)
            {
                if (gameObject.activeSelf)
                {
                    // The close animation is played only while the object is active, because an
                    // Animator cannot play on an inactive object.
                    _animator.Play(ChestClose);
                }
                transform.parent.parent.gameObject.SetActive(false);
            }
            else
            {
                // Maps the chest Identifier to a sprite set. A null Identifier becomes 0, and ids
                // past the end use the last entry: for example, id 7 with 5 entries selects index
                // 4.
                int rewardId = Convert.ToInt32(App.UserInfo.CurrentChest.Identifier ?? "0");
                RewardParams rewardParams = _rewardParams[rewardId >= _rewardParams.Length ? _rewardParams.Length - 1 : rewardId];

                _tors.sprite = rewardParams.TorsSprite;
                _top.sprite = rewardParams.TopSprite;
                _open.sprite = rewardParams.OpenTopSprite;

                if (App.UserInfo.CurrentChest.TimeToOpen > 0)
                {
                    // Removes any click handler left over from an earlier ready state, so a chest
                    // that is still counting down cannot be opened.
                    _chestBtn.OnClick -= ChestBtnOnClick;
                    _isEndTime = false;
                    // Showed is set here so the start animation plays only on the first Init for
                    // this chest. Later calls use the idle animation.
                    if (!App.UserInfo.CurrentChest.Showed)
                    {
                        _animator.Play(ChestStart);
                        App.UserInfo.CurrentChest.Showed = true;
                    }
                    else
                    {
                        _animator.Play(ChestIdle);
                    }
                }
                else
                {
                    SetReadyState();
                }
            }
        }

        /// <summary>
        /// Same setup as the chest branch of Init, except the chest goes straight to the ready
        /// state without checking TimeToOpen. It assumes CurrentChest is set.
        /// </summary>
        public void InitTutorialState()
        {
            transform.parent.parent.gameObject.SetActive(true);
            CurrentTransform.localPosition = Vector3.zero;
            int rewardId = Convert.ToInt32(App.UserInfo.CurrentChest.Identifier ?? "0");
            RewardParams rewardParams = _rewardParams[rewardId >= _rewardParams.Length ? _rewardParams.Length - 1 : rewardId];

            _tors.sprite = rewardParams.TorsSprite;
            _top.sprite = rewardParams.TopSprite;
            _open.sprite = rewardParams.OpenTopSprite;

            SetReadyState();
        }

        public void ShowRewards(BattleReward rewards)
        {
            // A null reward aborts the opening. It stops StartShow, resets the flag and returns
            // the chest to its map state through StartHide.
            if (rewards == null)
            {
                StopAllCoroutines();
                _isCanStartShowRewards = false;
                StartCoroutine(StartHide());
                return;
            }
            _rewards = rewards;
            // If the opening animation is still running, the rewards are only stored and StartShow
            // passes them back here when it ends.
            if (!_isCanStartShowRewards) return;
            _chestResult.Init(rewards, true);
            _chestResult.OnCompleteShowAction += OnCompleteShowBattleResult;
            _chestResult.Show();
            _isCanStartShowRewards = false;
        }

    	private void Update ()
    	{
            // A test chest skips the countdown and becomes ready on the first frame. _isEndTime
            // then stops any repeat calls.
            if (App.UserInfo.CurrentChest != null && App.UserInfo.CurrentChest.IsTest)
            {
                if (_isEndTime == false)
                {
                    SetReadyState();
                }
                return;
            }
            if ((App.UserInfo.CurrentChest != null) && (_isEndTime == false))
            {
                _time = App.CurrentTime.Subtract(App.UserInfo.CurrentChest.StartTime);
                // Remaining seconds equal TimeToOpen minus the time elapsed since StartTime. For
                // example, TimeToOpen 3700 with 50 s elapsed leaves 3650 s.
                double nextOpenTime = App.UserInfo.CurrentChest.TimeToOpen - _time.TotalSeconds;
                if (nextOpenTime > 1)
                {
                    TimeSpan timeSpan = TimeSpan.FromSeconds(nextOpenTime);
                    // 3650 s gives 1 h 0 m 50 s, shown as "01:00:50". With under an hour left, for
                    // example 1250 s, only minutes and seconds are shown: "20:50".
                    if (timeSpan.Hours > 0)
                    {
                        _timerText.SetText(string.Format(
                            "{0:D2}:{1:D2}:{2:D2}", 
                            timeSpan.Hours, 
                            timeSpan.Minutes, 
                            timeSpan.Seconds));
                    }
                    else
                    {
                        _timerText.SetText(string.Format(
                            "{0:D2}:{1:D2}",
                            timeSpan.Minutes,
                            timeSpan.Seconds));
                    }
                }
                else
                {
                    // At one second or less remaining, the chest counts as ready, so the timer
                    // never shows zero.
                    SetReadyState();
                }
            }
    	}

        /// <summary>
        /// Marks the chest ready, replaces the timer with the open-chest text and wires the chest
        /// button. Update guards with _isEndTime, so this runs once per countdown.
        /// </summary>
        private void SetReadyState()
        {
            _isEndTime = true;
            _timerText.UpdateValue(LocalizedTextKey.OpenChest);
            _animator.Play(ChestReady);
            _chestBtn.OnClick += ChestBtnOnClick;
        }

    	private void ChestBtnOnClick ()
        {

    		// Unsubscribes first so repeated taps during the opening cannot send a second collect
    		// request.
    		_chestBtn.OnClick -= ChestBtnOnClick;
            // The mediator listens on this signal and requests the reward, which later comes back
            // through ShowRewards.
            OnClickSignal.Dispatch();
            _blockScreen.SetBlock(0.5f, 0.2f);
            StartCoroutine(StartShow());
    	}

        private float _waitOpenAnimationTime = 0.4f;
    	/// <summary>
    	/// Locks camera movement while the chest is centered. It moves the chest to
    	/// _centerTransform at 1.5 scale over 0.3 s, then plays the open animation and waits
    	/// _waitOpenAnimationTime before allowing rewards to show.
    	/// </summary>
    	private IEnumerator StartShow ()
        {
            if (_cameraController != null)
            {
                _cameraController.IsLockedMove = true;
            }
            
    		var tweenConfig = new GoTweenConfig();
    		tweenConfig.position(_centerTransform.position, false);
    		tweenConfig.scale(new Vector3(1.5f, 1.5f, 1.5f), false);
    		tweenConfig.setEaseType(GoEaseType.Linear);
    		Go.to(CurrentTransform, 0.3f, tweenConfig);

    		yield return new WaitForSeconds(0.3f);
    		_animator.Play(ChestOpen);

    		yield return new WaitForSeconds(_waitOpenAnimationTime);
            _isCanStartShowRewards = true;
            if (_rewards != null)
            {
                ShowRewards(_rewards);
            }
        }

        private void OnCompleteShowBattleResult ()
        {
            _chestResult.OnCompleteShowAction -= OnCompleteShowBattleResult;
            _blockScreen.Background.OnClick += BackgroundOnClick;
            // Resizes the block screen collider for the claim phase. BackgroundOnClick passes
            // false to restore it.
            _blockScreen.ChangeColliderSize(true);
            ShowContinueButton();
        }

        private void BackgroundOnClick ()
        {

            // Applies the stored rewards to the user data. This must run before _rewards is
            // cleared just below.
            App.UserInfo.UpdateReward(new UserReward()
                {
                    Coins = _rewards.Coins,
                    Dust = _rewards.Dust,
                    Energy = _rewards.Energy,
                    Gems = _rewards.Gems,
                    Spells = _rewards.NewSpells,
                    Units = _rewards.NewUnits,
                    Artifacts = _rewards.ArtifactsAddedResult
                });
            
            // Clearing _rewards here also stops a claim-button tween that is still running from
            // wiring a handler, because its onComplete checks this field.
            _rewards = null;
            if (_claimBtn != null)
            {
                _claimBtn.OnClick -= BackgroundOnClick;
                _claimBtn.gameObject.SetActive(false);
            }

            _blockScreen.Background.OnClick -= BackgroundOnClick;
            _blockScreen.ChangeColliderSize(false);
            _chestResult.HideResult();
            StartCoroutine(StartHide());
        }

        private void TakeReward(UserReward userReward)
        {
            App.UserInfo.UpdateReward(userReward);
        }

        /// <summary>
        /// Plays the close animation. After 0.3 s it restores scale 1, lets Init reset the position
        /// and reload the next chest state, and unlocks the camera.
        /// </summary>
        private IEnumerator StartHide ()
        {
            _animator.Play(ChestClose);
    		yield return new WaitForSeconds(0.3f);
    		CurrentTransform.localScale = Vector3.one;
            Init();
            if (_cameraController != null)
            {
                _cameraController.IsLockedMove = false;
            }
        }

        /// <summary>
        /// One sprite set per chest Identifier, indexed as in Init.
        /// </summary>
        [Serializable]
        protected class RewardParams
        {
            public Sprite TorsSprite;
            public Sprite TopSprite;
            public Sprite OpenTopSprite;
        }

        private void ShowContinueButton()
        {
            if (_claimBtn != null)
            {
                _claimBtn.gameObject.SetActive(true);
                Go.from(_claimBtn.transform, 0.5f,
                    new GoTweenConfig().position(Vector3.down*5f, true).setEaseType(GoEaseType.BackOut)
                        .onComplete(tween =>
                        {
                            // Removes the handler before adding it, so it is attached at most
                            // once. It is attached only while unclaimed rewards remain.
                            _claimBtn.OnClick -= BackgroundOnClick;
                            if (_rewards != null)
                            {
                                _claimBtn.OnClick += BackgroundOnClick;
                            }
                        }));
            }
        }

        private void OnDisable()
        {
            // While disabled, Update does not run. Resetting _isEndTime makes Update reach
            // SetReadyState again after re-enabling, which rewires the chest button.
            _chestBtn.OnClick -= ChestBtnOnClick;
            _isEndTime = false;
        }
    }

    public class ChestViewMediator : Mediator
    {
        /// <summary>
        /// Connects the view's click signal to the reward request and sends the resulting
        /// BattleReward back to the view.
        /// </summary>
        [Inject] public ChestView View { get; set; }
        [Inject] public IDataService DataService { get; set; }
        [Inject] public IApp App { get; set; }
        [Inject] public Minonix.Client.Statistics.Signals.SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        public override void OnRegister ()
        {
            base.OnRegister();
            View.OnClickSignal.AddListener(OnChestClick);
        }
        public override void OnRemove ()
        {
            base.OnRemove ();
            View.OnClickSignal.RemoveListener(OnChestClick);
        }

        private void OnChestClick()
        {
            // A test chest is turned into a normal one and its prepared RewardForTest is shown
            // directly, without a DataService request.
            if (App.UserInfo.CurrentChest.IsTest)
            {
                App.UserInfo.CurrentChest.IsTest = false;
                OnCompleteCollectChestReward(App.UserInfo.CurrentChest.RewardForTest);
            }
            else
            {
                if (App.UserInfo.CurrentChest.DailyChest)
                {
                    // Daily chests also send a statistics event carrying the chest Id before the
                    // collect request.
                    SendStatisticEventSignal.Dispatch(StatisticsEventType.CollectDailyChest, App.UserInfo.CurrentChest.Id);
                }
                DataService.CollectChestReward(App.UserInfo.CurrentChest.Id, App.UserInfo.CurrentChest.DailyChest,
                    OnCompleteCollectChestReward);
            }
        }

        private void OnCompleteCollectChestReward(BattleReward battleReward)
        {
            // A null result shows nothing. The view closes the chest and returns it to its
            // normal state.
            View.ShowRewards(battleReward);
        }
    }
}
