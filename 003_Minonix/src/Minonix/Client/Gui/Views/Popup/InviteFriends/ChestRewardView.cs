/*
 * Plays the chest-opening sequence for a friend-invite reward and hands the reward to the user.
 * Init shows the chest button. A click starts a coroutine that moves the chest to the centre and
 * plays the open animation. The reward can come from ShowRewards before or after that animation;
 * whichever happens last opens the ChestResult. When ChestResult finishes, a claim button and a
 * background tap are both routed to BackgroundOnClick, which applies the reward and resets the
 * chest. OnDisable undoes the position, scale and subscriptions so the view can be reused.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Core;
using Minonix.Client.Gui.Views.ChestReward;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Scripts.Core;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SmartLocalizationHelpers;
using Minonix.Client.Statistics.Signals;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using strange.extensions.signal.impl;
using System.Collections;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.InviteFriends {
    public class ChestRewardView : MonoBehaviour {

        #region Fields

        private const string ChestStart = "chest_start";
        private const string ChestOpen = "chest_open";

        [UsedImplicitly, SerializeField]
        private Animator _animator;

        [UsedImplicitly, SerializeField]
        private tk2dUIItem _chestBtn;

        [UsedImplicitly, SerializeField]
        private Transform _centerTransform;

        [UsedImplicitly, SerializeField]
        private BlockScreen _blockScreen;

        [UsedImplicitly, SerializeField]
        private ChestResult _chestResult;

        [SerializeField]
        private GameObject _checker;

        [SerializeField]
        private Transform _currentTransform;

        /// <summary>
        /// Seconds to wait after the open animation starts before rewards may appear. With the
        /// default 0.4 and the 0.3 s move in StartShow, rewards show no earlier than 0.7 s after
        /// the click.
        /// </summary>
        [SerializeField]
        private float _waitOpenAnimationTime = 0.4f;

        [SerializeField]
        private tk2dUIItem _claimBtn;

        /// <summary>
        /// Holds the reward from ShowRewards until StartShow allows it to be shown. TakeReward
        /// applies it and sets it back to null.
        /// </summary>
        protected UserReward _rewards;
        /// <summary>
        /// Set only at the end of StartShow and cleared once ChestResult is shown. This lets the
        /// reward be shown exactly once, whichever of the reward or the animation arrives second.
        /// </summary>
        private bool _isCanStartShowRewards;

        public Signal OnClickSignal = new Signal();
        public Signal OnCompleteShowSignal = new Signal();

        /// <summary>
        /// Chest local position captured in Awake; BackgroundOnClick and OnDisable return the chest
        /// to it.
        /// </summary>
        private Vector3 _startPosition;

        protected bool ScaleChest = true;
        #endregion //Fields

        #region Properties

        public Animator Animator {
            get {
                return _animator;
            }
            set {
                _animator = value;
            }
        }
        #endregion //Properties

        #region Public Methods
        /// <summary>
        /// Must be called before a click can do anything, because the button's OnClick handler is
        /// only attached here. The handler removes itself on the first click.
        /// </summary>
        public void Init() {
            _chestBtn.gameObject.SetActive(true);
            _chestBtn.OnClick += ChestBtnOnClick;
        }

        /// <summary>
        /// If the animation is still running, this only stores the reward; StartShow calls this
        /// again when it is done. A second call after the result is shown does nothing, because the
        /// flag has been cleared.
        /// </summary>
        public virtual void ShowRewards(UserReward rewards) {
            _rewards = rewards;
            if(!_isCanStartShowRewards) {
                return;
            }
            _chestResult.Init(rewards, true);
            _chestResult.OnCompleteShowAction += OnCompleteShowBattleResult;
            _chestResult.Show();
            _isCanStartShowRewards = false;
        }

        #endregion //Public Methods

        #region Private Methods

        private void Awake() {
            _startPosition = _currentTransform.localPosition;
            if(_animator != null) {
                _animator.Play(ChestStart);
            }
        }

        /// <summary>
        /// Unsubscribes first so a second tap during the animation cannot start a second coroutine.
        /// OnClickSignal listeners, such as the reward request, start in parallel with the
        /// animation.
        /// </summary>
        private void ChestBtnOnClick() {
            _chestBtn.OnClick -= ChestBtnOnClick;
            _chestBtn.gameObject.SetActive(false);
            OnClickSignal.Dispatch();
            if(_blockScreen != null) {
                _blockScreen.SetBlock(0.5f, 0.2f);
            }
            StartCoroutine(StartShow());
        }

        /// <summary>
        /// Moves and scales the chest to the centre in 0.3 s and waits the same time before playing
        /// the open animation. Then it opens the gate for ShowRewards and shows any reward that
        /// arrived during the wait.
        /// </summary>
        protected IEnumerator StartShow() {
            var tweenConfig = new GoTweenConfig();
            tweenConfig.position(_centerTransform.position, false);
            if(ScaleChest) {
                tweenConfig.scale(new Vector3(1.5f, 1.5f, 1.5f), false);
            }
            tweenConfig.setEaseType(GoEaseType.Linear);
            Go.to(_currentTransform, 0.3f, tweenConfig);
            yield return new WaitForSeconds(0.3f);
            _animator.Play(ChestOpen);
            yield return new WaitForSeconds(_waitOpenAnimationTime);
            _isCanStartShowRewards = true;
            if(_rewards != null) {
                ShowRewards(_rewards);
            }
        }

        /// <summary>
        /// Runs once per shown result, because it unsubscribes itself. The block screen collider is
        /// enlarged so a tap anywhere on the background claims the reward.
        /// </summary>
        private void OnCompleteShowBattleResult() {
            _chestResult.OnCompleteShowAction -= OnCompleteShowBattleResult;
            OnCompleteShowSignal.Dispatch();
            ShowContinueButton();
            if(_blockScreen != null) {
                _blockScreen.Background.OnClick += BackgroundOnClick;
                _blockScreen.ChangeColliderSize(true);
            }
        }

        /// <summary>
        /// Claim handler, shared by the background tap and the claim button. It applies the reward,
        /// removes both subscriptions, clears the block screen and puts the chest back in its start
        /// state with its button hidden. It then shows the checker object.
        /// </summary>
        private void BackgroundOnClick() {
            TakeReward();
			if(_claimBtn!=null)
			{
				_claimBtn.OnClick -= BackgroundOnClick;
				_claimBtn.gameObject.SetActive(false);
			}

            if(_blockScreen != null) {
                _blockScreen.Background.OnClick -= BackgroundOnClick;
                _blockScreen.ChangeColliderSize(false);
                _blockScreen.SetBlock(0, 0.2f);
            }
            _chestResult.HideResult();
            _currentTransform.localPosition = _startPosition;
            _currentTransform.localScale = Vector3.one;
            _animator.Play(ChestStart);
            _chestBtn.gameObject.SetActive(false);
            if(_checker != null) {
                _checker.gameObject.SetActive(true);
            }
        }

        protected virtual void TakeReward() {
            App.Instance.UserInfo.UpdateReward(_rewards);
            _rewards = null;
        }

        /// <summary>
        /// Go.from slides the button up from 5 units below its place with a BackOut ease. The click
        /// handler is attached only when the tween completes, removing it first so it is never
        /// attached twice.
        /// </summary>
        private void ShowContinueButton() {
			if (_claimBtn != null)
			{
                _claimBtn.gameObject.SetActive(true);
                Go.from(_claimBtn.transform,0.5f, new GoTweenConfig()
                    .position(Vector3.down*5f,true) 
                    .setEaseType(GoEaseType.BackOut)
                    .onComplete((tween) => { _claimBtn.OnClick -= BackgroundOnClick; _claimBtn.OnClick += BackgroundOnClick; }));
            }
        }

        /// <summary>
        /// Restores position and scale and drops every subscription this view may hold, so a view
        /// that is hidden mid-sequence starts clean next time.
        /// </summary>
        private void OnDisable() {
            _currentTransform.localPosition = _startPosition;
            _currentTransform.localScale = Vector3.one;
			if(_chestBtn != null) {
				_chestBtn.OnClick -= ChestBtnOnClick;
				_chestBtn.gameObject.SetActive(false);
			}
			if(_blockScreen != null) {
                _blockScreen.Background.OnClick -= BackgroundOnClick;
                _blockScreen.ChangeColliderSize(false);
            }
            _chestResult.OnCompleteShowAction -= OnCompleteShowBattleResult;
            if(_checker != null) {
                _checker.gameObject.SetActive(false);
            }

        }
        #endregion //Private Methods
    }
}
