/*
 * Plays a PvP league change after a promotion or demotion and, when reward info is pending, the
 * league reward with a claim button. Init lays out the league slots from settings, marks the
 * user's league and collapses the view. After the base show animation, the old league is found by
 * score, effects are placed on both leagues and the old one pulses. A demotion, or a promotion
 * without reward info, then shows Continue. Otherwise the other leagues hide, the current one
 * moves to the top and the rewards controller runs. Clicking the button clears the reward info and
 * closes the popup.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services.Transition;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Rewards;
using Minonix.Utils.Logger;
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.PvpLeaguesInfo {
	public class PvpLeaguesChangePopup : HeroesPopup<PvpLeaguesInfoVo> {
		/// <summary>
		/// These are durations in seconds for the old league's pulse, the button slide and the move
		/// of the current league to the top.
		/// </summary>
		private const float ChangeLeagueAnimationTime = 1f;
		private const float BtnAnimationTime = 0.35f;
		private const float HideCurrentLeagueAnimationTime = 0.5f;

		[Inject]
		public ISettings Settings { get; set; }

		[Inject]
		public IApp App { get; set; }

		/// <summary>
		/// The slots are matched to Settings.PvpLeagues by index.
		/// </summary>
		[SerializeField] private PvpLeague[] _pvpLeagues;
		[SerializeField] private tk2dBaseSprite _bg;
		[SerializeField] private Transform _textsTransform;

		[SerializeField] private GameObject _animation;

		[SerializeField] private GameObject _downAnimation1;
		[SerializeField] private GameObject _downAnimation2;
		[SerializeField] private GameObject _upAnimation2;

		[SerializeField] private ViewAnimator _onHideLeaguesAnimator;
		[SerializeField] private ViewAnimator _onShowRewardAnimator;
		[SerializeField] private Transform _topTransformPosition;

		[SerializeField] private PvpLeaguesChangeBtn _claimRewardBtn;

		[SerializeField] private RewardsController _rewardsController;

		[SerializeField] private LocalizedText _leagueText;
		[SerializeField] private LocalizedText _leagueDescText;
		[SerializeField] private LocalizedText _changeLeagueAgainText;

		[SerializeField] private Text _rewardsTitleText;

		[SerializeField] private LeaguesInfoProgressBar _leaguesInfoProgressBar;

		/// <summary>
		/// Init sets this to the slot of the user's current league; later steps move, pulse and
		/// restore this slot.
		/// </summary>
		private PvpLeague _currentPvpLeague;
		private Transform _currentLeagueTransform;
		/// <summary>
		/// This is the slot of the league the user came from, set by PrepareChangeLeagueAnimation.
		/// </summary>
		private Transform _prevLeagueTransform;

		/// <summary>
		/// OnDisable puts the current league back to this position and scale. They are captured in
		/// Init and again just before the league moves to the top.
		/// </summary>
		private Vector3 _defaultCurrentLeaguePosition;
		private Vector3 _defaultCurrentLeagueScale;

		/// <summary>
		/// This is the claim button's resting position, saved when it is shown so HideClaimButton
		/// can put it back after sliding it down.
		/// </summary>
		private Vector3 _claimRewardBtnPosition;

		private readonly Vector3 _disableLeagueScale = new Vector3(0.01f, 0.01f, 0.01f);
		private readonly Vector3 _animationStartPosition = new Vector3(0, 0, 1);
		/// <summary>
		/// Effects are sized to 1.3 times a league sprite's scale; a sprite scale of 1 gives an
		/// effect scale of 1.3.
		/// </summary>
		private readonly float _animationScaleKoeff = 1.3f;

		protected override void Start() {
			base.Start();
			// The button stays hidden until a change flow reaches ShowClaimButton.
			_claimRewardBtn.gameObject.SetActive(false);
		}

		protected override void Init() {
			var currentLeague = App.PvpInfo.UserLeague;
			for (int i = 0; i < _pvpLeagues.Length; i++) {
				if (i < Settings.PvpLeagues.Count) {
					var pvpLeague = Settings.PvpLeagues[i];
					_pvpLeagues[i].Init(pvpLeague);
					_pvpLeagues[i].ShowStats(pvpLeague.Id == currentLeague.Id);
					if (pvpLeague.Id == currentLeague.Id) {
						_currentPvpLeague = _pvpLeagues[i];
						_currentLeagueTransform = _pvpLeagues[i].transform;
						// These values are captured before SetDefaultState shrinks the slots.
						// OnDisable restores them unless OnHideLeagueAnimationComplete records new
						// ones.
						_defaultCurrentLeaguePosition = _currentLeagueTransform.position;
						_defaultCurrentLeagueScale = _currentLeagueTransform.localScale;
					}
				} else {
					// Slots beyond the configured leagues are left untouched and only logged.
					LogService.Warning(this, Minonix.Core.Logger.LogType.PvP, "No league " + i);
				}
			}
			InitilizeData();
			SetDefaultState();
			_leaguesInfoProgressBar.Init(Settings.PvpLeagues);
		}

		/// <summary>
		/// Chooses one of three text layouts. A demotion uses the single text with the down
		/// description. A state with pending reward info shows the title and description pair. Any
		/// other state shows the single text with the up title. Each uses the current league's
		/// localized name as the format argument.
		/// </summary>
		private void InitilizeData() {
			var currentLeague = App.PvpInfo.UserLeague;
			if (Data.PvpLeagueState == PvpLeagueState.Down) {
				_leagueText.gameObject.SetActive(false);
				_leagueDescText.gameObject.SetActive(false);
				_changeLeagueAgainText.gameObject.SetActive(true);
				_changeLeagueAgainText.UpdateValue(LocalizedTextKey.PvpLeagueChangeDownDesc,
				                                   LanguageManager.Instance.GetTextValue("PvpLeagueName_" + currentLeague.Identifier));
			} else if (App.PvpInfo.PvpLeagueRewardInfo != null) {
				_leagueText.gameObject.SetActive(true);
				_leagueDescText.gameObject.SetActive(true);
				_changeLeagueAgainText.gameObject.SetActive(false);
				_leagueText.UpdateValue(LocalizedTextKey.PvpLeagueChangeUpTitle,
				                        LanguageManager.Instance.GetTextValue("PvpLeagueName_" + currentLeague.Identifier));
				_leagueDescText.UpdateValue(LocalizedTextKey.PvpLeagueChangeUpDesc);
			} else {
				_leagueText.gameObject.SetActive(false);
				_leagueDescText.gameObject.SetActive(false);
				_changeLeagueAgainText.gameObject.SetActive(true);
				_changeLeagueAgainText.UpdateValue(LocalizedTextKey.PvpLeagueChangeUpTitle,
				                                   LanguageManager.Instance.GetTextValue("PvpLeagueName_" + currentLeague.Identifier));
			}
		}

		/// <summary>
		/// Runs after the base show animation and finds the league left behind by score. For a
		/// promotion it looks one below the current minimum: a current league of 1000 to 1999 looks
		/// up 999. For a demotion it looks one above the current maximum. Other states run no
		/// change animation.
		/// </summary>
		protected override void OnAnimationComplete() {
			if (Data.PvpLeagueState == PvpLeagueState.Up) {
				var currentLeague = App.PvpInfo.UserLeague;
				var prevLeague = App.PvpInfo.LeagueByScore(currentLeague.MinScore - 1);
				PrepareChangeLeagueAnimation(prevLeague.Identifier, currentLeague.Identifier, _upAnimation2);
				StartChangeLeagueAnimation(_upAnimation2);
			} else if (Data.PvpLeagueState == PvpLeagueState.Down) {
				var currentLeague = App.PvpInfo.UserLeague;
				var prevLeague = App.PvpInfo.LeagueByScore(currentLeague.MaxScore + 1);
				PrepareChangeLeagueAnimation(prevLeague.Identifier, currentLeague.Identifier, _downAnimation2);
				StartChangeLeagueAnimation(_downAnimation2);
			}

			base.OnAnimationComplete();
		}

		private void StartChangeLeagueAnimation(GameObject anim2) {
			_downAnimation1.gameObject.SetActive(true);
			// Pulses the old league to 90 percent of its scale and back in a two-iteration
			// ping-pong, with the first effect active on it.
			var scaleAnim = new ScaleTweenProperty(_prevLeagueTransform.localScale * 0.9f, false);
			var downtweenConfig = new GoTweenConfig();
			downtweenConfig.setEaseType(GoEaseType.Linear);
			downtweenConfig.addTweenProperty(scaleAnim);
			downtweenConfig.setIterations(2, GoLoopType.PingPong);
			// When the pulse ends, the arrival effect, the current league's pulse animator and the
			// shared effect switch on. The flow then branches on direction and reward.
			downtweenConfig.onComplete(tween => {
				                           anim2.gameObject.SetActive(true);
				                           _currentPvpLeague.ActivatePulseAnimation();
				                           _animation.gameObject.SetActive(true);
				                           OnChangeLeagueAnimationComplete();
			                           });
			Go.to(_prevLeagueTransform, ChangeLeagueAnimationTime, downtweenConfig);
		}

		/// <summary>
		/// A demotion, or any state without reward info, goes straight to a Continue button.
		/// Otherwise the other leagues hide and the reward follows.
		/// </summary>
		private void OnChangeLeagueAnimationComplete() {
			if (Data.PvpLeagueState == PvpLeagueState.Down) {
				_claimRewardBtn.SetContinueMode();
				ShowClaimButton();
			} else if (App.PvpInfo.PvpLeagueRewardInfo != null) {
				RemoveHideLeagueAnimationFromCurrentLeague();
				StartHideLeaguesAnimation();
			} else {
				_claimRewardBtn.SetContinueMode();
				ShowClaimButton();
			}
		}

		/// <summary>
		/// Removes each hide transition that targets the current league, so that league stays
		/// visible while the rest of the view animates away.
		/// </summary>
		private void RemoveHideLeagueAnimationFromCurrentLeague() {
			for (int i = 0; i < _onHideLeaguesAnimator.Transitions.Count; i++) {
				if (_onHideLeaguesAnimator.Transitions[i].ObjectTransform == _currentLeagueTransform) {
					_onHideLeaguesAnimator.RemoveTransition(_onHideLeaguesAnimator.Transitions[i]);
				}
			}
		}

		private void StartHideLeaguesAnimation() {
			// The handler is subscribed before Play so the completion is not missed; the progress
			// ring is hidden alongside.
			_onHideLeaguesAnimator.OnAnimationComplete += OnHideLeagueAnimationComplete;
			_onHideLeaguesAnimator.Play();
			_leaguesInfoProgressBar.Hide();
		}

		private void OnHideLeagueAnimationComplete() {
			_onHideLeaguesAnimator.OnAnimationComplete -= OnHideLeagueAnimationComplete;
			// The league's position and scale after the hide animation become the values OnDisable
			// restores.
			_defaultCurrentLeaguePosition = _currentLeagueTransform.position;
			_defaultCurrentLeagueScale = _currentLeagueTransform.localScale;

			var downtweenConfig = new GoTweenConfig();
			// Moves the current league to the top anchor while scaling it to 1.8, then shows the
			// rewards.
			downtweenConfig.position(_topTransformPosition.position);
			downtweenConfig.scale(1.8f);
			downtweenConfig.setEaseType(GoEaseType.Linear);
			downtweenConfig.onComplete(tween => {
				                           ShowRewards();
			                           });
			Go.to(_currentLeagueTransform, HideCurrentLeagueAnimationTime, downtweenConfig);
		}

		private void ShowRewards() {
			if (App.PvpInfo.PvpLeagueRewardInfo != null) {
				// Nullable amounts from the reward info count as 0; the item lists are passed on
				// as they are.
				BattleReward rewards = new BattleReward() {
					                       Coins = App.PvpInfo.PvpLeagueRewardInfo.Coins ?? 0,
					                       Gems = App.PvpInfo.PvpLeagueRewardInfo.Gems ?? 0,
					                       Dust = App.PvpInfo.PvpLeagueRewardInfo.Dust ?? 0,
					                       NewArtifactsAddedResult = App.PvpInfo.PvpLeagueRewardInfo.Artifacts,
					                       NewUnits = App.PvpInfo.PvpLeagueRewardInfo.Units,
					                       NewSpells = App.PvpInfo.PvpLeagueRewardInfo.Spells,
					                       NewChampions = App.PvpInfo.PvpLeagueRewardInfo.Champions,
				                       };
				_rewardsController.Init(rewards);
				_rewardsController.OnCompleteShowAction += OnCompleteShowRewardsAction;
				_rewardsController.Show();
				_rewardsTitleText.gameObject.SetActive(true);
			} else {
				// This calls base.Close directly, so HideResult and CallbackAction in this class's
				// Close do not run on this path.
				base.Close();
			}
		}

		private void OnCompleteShowRewardsAction() {
			// The handler is removed first so it fires once per reward display.
			_rewardsController.OnCompleteShowAction -= OnCompleteShowRewardsAction;
			_claimRewardBtn.SetClaimRewardMode();
			ShowClaimButton();
		}

		private void ShowClaimButton() {
			_claimRewardBtn.gameObject.SetActive(true);
			_claimRewardBtnPosition = _claimRewardBtn.transform.position;

			// Slides the button in from 5 units below its resting place. The click handler is
			// attached only when the slide ends, so a click during the slide does nothing.
			Go.from(_claimRewardBtn.transform, BtnAnimationTime, new GoTweenConfig()
			        .position(Vector3.down * 5, true)
			        .setEaseType(GoEaseType.BackOut)
			        .onComplete(tween => {
				                    _claimRewardBtn.OnClick += ClaimRewardBtnOnClick;
			                    }));
		}

		private void HideClaimButton() {
			Go.to(_claimRewardBtn.transform, BtnAnimationTime, new GoTweenConfig()
			      .position(Vector3.down * 5, true)
			      .setEaseType(GoEaseType.BackOut)
			      .onComplete(tween => {
				                  _claimRewardBtn.gameObject.SetActive(false);
				                  // Restoring the saved position after the slide down lets the
				                  // next ShowClaimButton start from the right place.
				                  _claimRewardBtn.transform.position = _claimRewardBtnPosition;
			                  }));
		}

		private void ClaimRewardBtnOnClick() {
			// The handler is unsubscribed at once, so the claim runs once for each time the button
			// is shown.
			_claimRewardBtn.OnClick -= ClaimRewardBtnOnClick;
			HideClaimButton();
			if (App.PvpInfo.PvpLeagueRewardInfo != null) {
				_rewardsController.Hide();

				// The first transition of the reward animator is pointed at the current league
				// slot, so it animates the moved league. The popup closes when that transition
				// completes.
				_onShowRewardAnimator.Transitions[0].ObjectTransform = _currentLeagueTransform;
				_onShowRewardAnimator.OnAnimationComplete += OnHideRewardComplete;
				_onShowRewardAnimator.Play();
			} else {
				_hideAnimator = null;
				Close();
			}
			// Clearing the reward info after either branch means it is used once; any later check
			// in this popup takes the no-reward path.
			App.PvpInfo.PvpLeagueRewardInfo = null;
		}

		private void OnHideRewardComplete() {
			_onShowRewardAnimator.OnAnimationComplete -= OnHideRewardComplete;
			_hideAnimator = null;
			Close();
		}

		/// <summary>
		/// After the base close, this hides the reward result and runs the caller's callback if one
		/// was given.
		/// </summary>
		public override void Close() {
			base.Close();

			_rewardsController.HideResult();
			if (Data.CallbackAction != null) {
				Data.CallbackAction.Invoke();
			}
		}

		/// <summary>
		/// Finds both slots by identifier. The first effect is parented under the old league; the
		/// given arrival effect and the shared effect go under the new one. All are placed at local
		/// (0,0,1) and sized 1.3 times the slot's sprite scale. The old league's transform is kept
		/// for the pulse.
		/// </summary>
		private void PrepareChangeLeagueAnimation(string from, string to, GameObject anim2) {
			for (int i = 0; i < _pvpLeagues.Length; i++) {
				if (_pvpLeagues[i].Identifier == @from) {
					_prevLeagueTransform = _pvpLeagues[i].transform;
					_downAnimation1.transform.parent = _prevLeagueTransform;
					_downAnimation1.transform.localPosition = _animationStartPosition;
					_downAnimation1.transform.localScale = _pvpLeagues[i].Scale * _animationScaleKoeff;
				} else if (_pvpLeagues[i].Identifier == to) {
					var transform = _pvpLeagues[i].transform;

					anim2.transform.parent = transform;
					anim2.transform.localPosition = _animationStartPosition;
					anim2.transform.localScale = _pvpLeagues[i].Scale * _animationScaleKoeff;

					_animation.transform.parent = transform;
					_animation.transform.localPosition = _animationStartPosition;
					_animation.transform.localScale = _pvpLeagues[i].Scale * _animationScaleKoeff;
				}
			}
		}

		private void SetDefaultState() {
			for (int i = 0; i < _pvpLeagues.Length; i++) {
				_pvpLeagues[i].transform.localScale = _disableLeagueScale;
			}

			// Only the alpha is zeroed; the background keeps its colour.
			_bg.color = new Color(_bg.color.r, _bg.color.g, _bg.color.b, 0);
			_textsTransform.localScale = _disableLeagueScale;

			_leaguesInfoProgressBar.gameObject.SetActive(true);
		}

		/// <summary>
		/// Resets the effects, the current and old league transforms, the reward title and the
		/// button, so the next display starts from the default layout.
		/// </summary>
		protected override void OnDisable() {
			base.OnDisable();
			_animation.SetActive(false);

			_downAnimation1.SetActive(false);
			_downAnimation2.SetActive(false);
			_upAnimation2.SetActive(false);

			if (_currentLeagueTransform != null) {
				_currentLeagueTransform.position = _defaultCurrentLeaguePosition;
				_currentLeagueTransform.localScale = _defaultCurrentLeagueScale;
			}
			if (_prevLeagueTransform != null) {
				_prevLeagueTransform.localScale = Vector3.one;
			}

			_rewardsTitleText.gameObject.SetActive(false);
			_claimRewardBtn.gameObject.SetActive(false);
		}

		/// <summary>
		/// The empty override replaces the base handling, so the back button does nothing here.
		/// </summary>
		protected override void EventControllerOnAndroidBackClick(bool flag) {
		}

		protected override void InitStartPosition() {
		}

		/// <summary>
		/// Once the popup appears, the progress ring is filled for the user's current score.
		/// </summary>
		public override void Appear() {
			base.Appear();
			_leaguesInfoProgressBar.SetRank(App.PvpInfo.Score);
		}

		public override void Hide() {
			// The progress ring is hidden before the base hide runs.
			_leaguesInfoProgressBar.Hide();
			base.Hide();
		}
	}
}
