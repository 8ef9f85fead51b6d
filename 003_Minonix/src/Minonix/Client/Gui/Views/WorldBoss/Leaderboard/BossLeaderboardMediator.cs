/*
 * Connects the boss leaderboard view to the app's signals. A tab change from the view picks the
 * list to show and reuses that list's cached array when there is one. Otherwise it turns on the
 * loading indicator and asks for the content through GetLeaderboardContentSignal. Answers come
 * back through UpdateLeaderboardModelSignal and are cached. They are drawn only if their tab is
 * still the current one. The back button dispatches the signal that opens the boss start view, and
 * every tab change also sends a statistics event.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Leaderboard
{
    using JetBrains.Annotations;
    using Common;
    using Core;
    using Services;
    using Screens.Models;
    using Client.Gui.Views.WorldBoss.Signals;
    using Statistics.Events;
    using Statistics.Signals;
    using strange.extensions.mediation.impl;

    public class BossLeaderboardMediator : Mediator
    {
        [Inject]
        [UsedImplicitly]
        public BossLeaderboardView View { get; private set; }
        [Inject]
        [UsedImplicitly]
        public OpenBossStartViewSignal OpenBossStartViewSignal { get; private set; }
        [Inject]
        [UsedImplicitly]
        public GetLeaderboardContentSignal GetLeaderboardContentSignal { get; set; }
        [Inject]
        [UsedImplicitly]
        public UpdateLeaderboardModelSignal UpdateLeaderboardModelSignal { get; set; }
        [Inject]
        [UsedImplicitly]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        /// <summary>
        /// The tab chosen last. An answer for the other tab is cached but not drawn. Until the
        /// first tab change this holds the enum's default value.
        /// </summary>
        private GameEvent _currentTab;
        /// <summary>
        /// Caches that stay null until the first non-null answer. Nothing here clears them, so
        /// later tab switches redraw from memory and send no new request.
        /// </summary>
        private ILeaderboardVo[] _topPlayers;
        private ILeaderboardVo[] _rewards;

        /// <summary>
        /// Three listeners are added here, and OnRemove takes off the same three so no handler
        /// outlives the mediator.
        /// </summary>
        public override void OnRegister()
        {
            View.BackSignal.AddListener(OnBackHandler);
            View.ChangeTabSignal.AddListener(OnToggleTabHandler);
            UpdateLeaderboardModelSignal.AddListener(OnGetPlayers);
        }

        public override void OnRemove()
        {
            UpdateLeaderboardModelSignal.RemoveListener(OnGetPlayers);
            View.BackSignal.RemoveListener(OnBackHandler);
            View.ChangeTabSignal.RemoveListener(OnToggleTabHandler);
        }

        /// <summary>
        /// Index 0 selects top players and 1 selects rewards. Any other index leaves the current
        /// tab unchanged and sends the statistic with an empty type.
        /// </summary>
        private void OnToggleTabHandler(int selectedIndex)
        {
            var type = string.Empty;
            switch (selectedIndex)
            {
                case 0:
                    _currentTab = GameEvent.GetBossTopPlayers;
                    type = "TOP";
                    GetBossTopPlayers();
                    break;
                case 1:
                    _currentTab = GameEvent.GetBossRewards;
                    type = "REWARDS";
                    GetBossRewards();
                    break;
            }
            SendStatisticEventSignal.Dispatch(StatisticsEventType.WorldBossClickLeaderboard, new object[] { type });
        }

        private void GetBossTopPlayers()
        {
            if (_topPlayers != null)
            {
                OnGetPlayers(GameEvent.GetBossTopPlayers, _topPlayers);
            }
            else
            {
                View.Loading.SetActive(true);
                GetLeaderboardContentSignal.Dispatch(GameEvent.GetBossTopPlayers);
            }
        }

        private void GetBossRewards()
        {
            if (_rewards != null)
            {
                OnGetPlayers(GameEvent.GetBossRewards, _rewards);
            }
            else
            {
                View.Loading.SetActive(true);
                GetLeaderboardContentSignal.Dispatch(GameEvent.GetBossRewards);
            }
        }

        /// <summary>
        /// Shared by cached replays from the tab handlers and by signal answers. A null array
        /// returns at once and leaves the loading indicator as it was. For example, if rewards are
        /// picked while a top-players request is still pending, the top-players answer is cached
        /// but not drawn.
        /// </summary>
        private void OnGetPlayers(GameEvent type, ILeaderboardVo[] data)
        {
            if (data == null)
            {
                return;
            }
            switch (type)
            {
                case GameEvent.GetBossTopPlayers:
                    _topPlayers = data;
                    if (_currentTab == GameEvent.GetBossTopPlayers)
                    {
                        View.InitializeTopPlayersList(_topPlayers);
                    }
                    break;
                case GameEvent.GetBossRewards:
                    _rewards = data;
                    if (_currentTab == GameEvent.GetBossRewards)
                    {
                        View.InitializeRewardsList(_rewards);
                    }
                    break;
            }

            // Hidden after any non-null answer, whichever tab it belongs to.
            View.Loading.SetActive(false);
        }

        private void OnBackHandler()
        {
            OpenBossStartViewSignal.Dispatch();
        }
    }
}
