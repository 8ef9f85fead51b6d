/*
 * Builds the PVP screen and drives its league chest, league-change and progress-reward animations.
 * InitView picks the locked or unlocked layout from App.UserInfo.IsCanStartPvp. The unlocked path
 * fills score, league sprite and champion selector, wires the buttons and then calls
 * CheckPvpLeagueState. That method first loads the chest prefabs through the factory callbacks and
 * then opens the league-change popup or starts the progress bars. Two fields carry state between
 * these steps: _pvpChestView, the chest currently shown, and _newPvpChestGameObject, a prefab
 * parked until the popup calls back. Button clicks leave the view only as payload-free signals,
 * and OnDisable unhooks every handler and hides both layouts.
 */
using System;
using Motor.Protocol.Messages;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.ChestReward;
using Minonix.Client.Gui.Views.Popup.PvpLeaguesInfo;
using Minonix.Client.Gui.Views.SelectChampion;
using Minonix.Client.Notifications.NewsNotification;
using Minonix.Client.Scene;
using DG.Tweening;
using JetBrains.Annotations;
using Scripts.Factory;
using SmartLocalization.Editor;
using UnityEngine;
using strange.extensions.signal.impl;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using Transform = UnityEngine.Transform;

namespace Minonix.Client.Gui.Views.Screens.Pvp
{
    public sealed class PvpScreenView : ScreenBase
    {
        /// <summary>
        /// Created in the constructor and disposed in OnDestroy; it hands chest prefabs to the
        /// callbacks passed to GetPvpLeagueChest rather than returning them.
        /// </summary>
        private readonly PvpLeagueChestFactory _pvpLeagueChestFactory;

        [UsedImplicitly]
        [SerializeField]
        private ChampionSelector _championSelector;

        [UsedImplicitly]
        [SerializeField]
        private GameObject _pvpScreenLocked;

        [UsedImplicitly]
        [SerializeField]
        private GameObject _pvpScreenUnlocked;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _battleButton;

        [UsedImplicitly]
        [SerializeField]
        private LocalizedText _battleButtonText;

        [UsedImplicitly]
        [SerializeField]
        private Text _rankText;

        [UsedImplicitly]
        [SerializeField]
        private PvpScreenProgressBar _progressBar;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _leaderboardButton;

        [SerializeField]
        private tk2dSprite _leagueSprite;

        [SerializeField]
        private tk2dUIItem _infoBtnItem;

        [UsedImplicitly] [SerializeField] private Transform _pvpChestTransform;

        [UsedImplicitly]
        [SerializeField]
        private LeagueRankProgressBar _leagueRankProgressBar;

        [UsedImplicitly]
        [SerializeField]
        private RankReward.PvpLeagueRewardView _pvpLeagueRewardView;

        /// <summary>
        /// The chest instance under _pvpChestTransform; its LeagueId lets LoadPvpChest keep the
        /// instance when the league has not changed.
        /// </summary>
        private PvpChestView _pvpChestView;
        /// <summary>
        /// Set only on a league rise, holding the new league's chest prefab until
        /// OnShowChangeLeague swaps it in and clears it.
        /// </summary>
        private GameObject _newPvpChestGameObject;

        internal Signal BackMenuSignal = new Signal();
        internal Signal BattleSignal = new Signal();
        internal Signal OpenLeaderboardSignal = new Signal();
        internal Signal ShowPvpLeaguesInfoSignal = new Signal();
        internal Signal OnEnableSignal = new Signal();


        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }

        public PvpScreenView()
        {
            _pvpLeagueChestFactory = new PvpLeagueChestFactory();
        }

        public override string GetTitle()
        {
            return "PVP";
        }

        /// <summary>
        /// OnEnableSignal is dispatched after the base load has run.
        /// </summary>
        public override void OnLoad(Action onComplete = null)
        {
            base.OnLoad(onComplete);
            OnEnableSignal.Dispatch();
        }

        #region views managment

        internal void InitView()
        {
            if (App.UserInfo.IsCanStartPvp)
            {
                _rankText.text = App.PvpInfo.Score.ToString();
                // The sprite name is "league_" followed by the league's Identifier, so the sprite
                // collection needs one entry per league.
                _leagueSprite.SetSprite("league_" + App.PvpInfo.UserLeague.Identifier);


                _championSelector.Initialize(App.UserInfo.UserChampions.ActiveChampionsSlots,
                    App.UserInfo.UserChampions.CurrentChampion, false, false);

                PvpEnablePublisher.Instance.Remove();
                _pvpScreenUnlocked.SetActive(true);


                _battleButtonText.UpdateValue(LocalizedTextKey.PvpBattleBtn);
                // OnDisable removes both OnBattle and OnBack, so whichever branch of this method
                // ran is unhooked when the screen is disabled.
                _battleButton.OnClick += OnBattle;
                _leaderboardButton.OnClick += LeaderboardButtonOnClick;

                CheckPvpLeagueState(App.PvpInfo.PvpLeagueState);
            }
            else
            {
                _pvpScreenLocked.SetActive(true);
                _battleButtonText.UpdateValue(LocalizedTextKey.PvpOnMapBtn);
                _battleButton.OnClick += OnBack;
            }
        }

        /// <summary>
        /// Runs once per pending reward: it unsubscribes itself so later bar fills do not start the
        /// reward again. The reward card flies out from the bar's LastRewardGameObject, and
        /// _progressBar is only initialised after the reward view is closed.
        /// </summary>
        private void OnRankProgressBarFill()
        {
            _leagueRankProgressBar.OnCompleteAction -= OnRankProgressBarFill;
            _pvpLeagueRewardView.StartShow(_leagueRankProgressBar.LastRewardGameObject, App.PvpInfo.LeagueProgressReward,
                () => { _progressBar.Init(true); });
        }

        /// <summary>
        /// Down, Calm and PvpWin keep or load the current league's chest; Up loads both the old and
        /// the new chest. Any other state loads nothing.
        /// </summary>
        private void PreparePvpChest(PvpLeagueState pvpLeagueState)
        {
            switch (pvpLeagueState)
            {
                case PvpLeagueState.Down:
                case PvpLeagueState.Calm:
                case PvpLeagueState.PvpWin:
                    LoadPvpChest(App.PvpInfo.UserLeague.Id);
                    break;
                case PvpLeagueState.Up:
                    LoadNewAndOldChests();
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// On a rise to league id 3, league 2's chest is shown with its "chest_open" animation and
        /// league 3's prefab is parked for OnShowChangeLeague. At id 0 the previous id is -1, so
        /// only the current chest is loaded.
        /// </summary>
        private void LoadNewAndOldChests()
        {
            var previousLeagueId = App.PvpInfo.UserLeague.Id - 1;
            var currentLeagueId = App.PvpInfo.UserLeague.Id;

            if (previousLeagueId < 0)
            {
                LoadPvpChest(currentLeagueId);
                return;
            }

            _pvpLeagueChestFactory.GetPvpLeagueChest(previousLeagueId,
                obj =>
                {
                    // Any chest already shown is destroyed first, so only one chest sits under
                    // _pvpChestTransform.
                    if (_pvpChestView != null)
                    {
                        Destroy(_pvpChestView.gameObject);
                        _pvpChestView = null;
                    }
                    InitializeChest(obj, previousLeagueId).Animator.Play("chest_open");
                });

            // Only the prefab is kept here; it is instantiated after the league-change popup calls
            // back.
            _pvpLeagueChestFactory.GetPvpLeagueChest(currentLeagueId,
                obj => { _newPvpChestGameObject = obj; });
        }

        /// <summary>
        /// With no chest, one is requested; with a chest of another league, it is destroyed and the
        /// recursive call takes the request branch; with a chest of the same league, nothing
        /// happens.
        /// </summary>
        private void LoadPvpChest(int leagueId)
        {
            if (_pvpChestView == null)
            {
                _pvpLeagueChestFactory.GetPvpLeagueChest(leagueId, obj => { InitializeChest(obj, leagueId); });
            }
            else if (_pvpChestView.LeagueId != leagueId)
            {
                Destroy(_pvpChestView.gameObject);
                _pvpChestView = null;
                LoadPvpChest(leagueId);
            }
        }

        /// <summary>
        /// The world position is zeroed before SetParent with worldPositionStays false, so the
        /// chest ends at the origin of _pvpChestTransform. The new instance becomes _pvpChestView
        /// as well as being returned.
        /// </summary>
        private PvpChestView InitializeChest(GameObject chestGameObject, int leagueId)
        {
            _pvpChestView = Instantiate(chestGameObject).GetComponent<PvpChestView>();
            _pvpChestView.transform.position = Vector3.zero;
            _pvpChestView.transform.SetParent(_pvpChestTransform, false);
            _pvpChestView.LeagueId = leagueId;

            return _pvpChestView;
        }

        /// <summary>
        /// The chest is prepared first so that OnShowChangeLeague and the animations find it. For
        /// Up and Down the popup data reads PvpLeagueState before the state is reset to Calm, so
        /// the popup still gets the real change while later visits take the Calm path. PvpWin also
        /// becomes Calm, then plays the animated progress.
        /// </summary>
        private void CheckPvpLeagueState(PvpLeagueState pvpLeagueState)
        {
            PreparePvpChest(pvpLeagueState);

            switch (pvpLeagueState)
            {
                case PvpLeagueState.Up:
                case PvpLeagueState.Down:
                    ViewManager.SetView("PvpLeaguesChangePopup",
                        new PvpLeaguesInfoVo
                        {
                            PvpLeagueState = App.PvpInfo.PvpLeagueState,
                            CallbackAction = OnShowChangeLeague
                        });
                    App.PvpInfo.PvpLeagueState = PvpLeagueState.Calm;
                    break;
                case PvpLeagueState.Calm:
                    CheckOnLeagueProgressReward(false);
                    break;
                case PvpLeagueState.PvpWin:
                    App.PvpInfo.PvpLeagueState = PvpLeagueState.Calm;
                    CheckOnLeagueProgressReward(true);
                    break;
            }
        }

        /// <summary>
        /// A pending LeagueProgressReward takes priority: the rank bar always animates,
        /// OnRankProgressBarFill shows the reward, and _progressBar waits for the reward to close.
        /// Without a reward, an animated update is deferred to OnHideLoading while the scene loader
        /// is visible; otherwise both bars update now, animated only when winAnim is true.
        /// </summary>
        private void CheckOnLeagueProgressReward(bool winAnim)
        {
            if (App.PvpInfo.LeagueProgressReward != null)
            {
                _leagueRankProgressBar.OnCompleteAction += OnRankProgressBarFill;
                _leagueRankProgressBar.WithAnim = true;
                _leagueRankProgressBar.SetProgress(App.PvpInfo.UserLeague, App.PvpInfo.Score, App.PvpInfo.TopScore);
                return;
            }

            if (winAnim && MonoSingleton<SceneLoader>.Instance.IsVisible)
            {
                MonoSingleton<SceneLoader>.Instance.LoadFinished += OnHideLoading;
                return;
            }

            _progressBar.Init(winAnim);
            _leagueRankProgressBar.WithAnim = winAnim;
            _leagueRankProgressBar.SetProgress(App.PvpInfo.UserLeague, App.PvpInfo.Score, App.PvpInfo.TopScore);
        }

        /// <summary>
        /// One-shot handler for the deferred win animation; it unsubscribes before updating both
        /// bars with animation.
        /// </summary>
        private void OnHideLoading()
        {
            MonoSingleton<SceneLoader>.Instance.LoadFinished -= OnHideLoading;
            _progressBar.Init(true);

            _leagueRankProgressBar.WithAnim = true;
            _leagueRankProgressBar.SetProgress(App.PvpInfo.UserLeague, App.PvpInfo.Score, App.PvpInfo.TopScore);
        }

        /// <summary>
        /// Callback from the league-change popup. When a new-league prefab was parked, the
        /// old-league chest is replaced by it.
        /// </summary>
        private void OnShowChangeLeague()
        {
            if (_newPvpChestGameObject != null)
            {
                Destroy(_pvpChestView.gameObject);
                InitializeChest(_newPvpChestGameObject, App.PvpInfo.UserLeague.Id);
                _newPvpChestGameObject = null;
            }

            //tween
            var t = new ScaleTweenProperty(_leagueSprite.transform.localScale * 1.3f);
            // The same config pulses the league sprite and the chest: each scales to 1.3 times the
            // sprite's current scale over 0.3 s, then ping-pongs back over a second iteration.
            var o = new GoTweenConfig();
            o.setEaseType(GoEaseType.SineOut);
            o.addTweenProperty(t);
            o.setIterations(2, GoLoopType.PingPong);
            Go.to(_leagueSprite.transform, .3f, o);
            Go.to(_pvpChestView.transform, .3f, o);

            CheckOnLeagueProgressReward(true);
        }

        #endregion

        #region unity callbacks functions

        /// <summary>
        /// Only the info button is hooked here; the battle and leaderboard buttons are hooked in
        /// InitView.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _infoBtnItem.OnClick += InfoBtnItemOnClick;
        }

        /// <summary>
        /// Removing a delegate that was never added leaves the event as it was, so all handlers are
        /// removed whichever layout InitView chose.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            _battleButton.OnClick -= OnBattle;
            _battleButton.OnClick -= OnBack;
            _leaderboardButton.OnClick -= LeaderboardButtonOnClick;
            _infoBtnItem.OnClick -= InfoBtnItemOnClick;

            _pvpScreenLocked.SetActive(false);
            _pvpScreenUnlocked.SetActive(false);
        }

        private void OnBack()
        {
            BackMenuSignal.Dispatch();
        }

        /// <summary>
        /// With no champion selected the click does nothing; otherwise the selection's BaseId
        /// becomes the current champion before BattleSignal goes out.
        /// </summary>
        private void OnBattle()
        {
            if (_championSelector.SelectedChampion == null)
            {
                return;
            }

            App.UserInfo.UserChampions.SelectCurrentChampion(_championSelector.SelectedChampion.BaseId);
            BattleSignal.Dispatch();
        }

        private void LeaderboardButtonOnClick()
        {
            OpenLeaderboardSignal.Dispatch();
        }

        private void InfoBtnItemOnClick()
        {
            ShowPvpLeaguesInfoSignal.Dispatch();
        }

        protected override void OnDestroy()
        {
            _pvpLeagueChestFactory.Dispose();
            base.OnDestroy();
        }

        #endregion
    }
}
