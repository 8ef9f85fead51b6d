/*
 * Drives the world boss screen: it listens to four open-view signals, and three of its handlers
 * open a child view of WorldBossView with the app's WorldBossInfo or a mapped army model, two of
 * them also sending a statistics event. Listeners are added in OnRegister and removed in OnRemove,
 * so signals reach it only while the mediator is registered. Each frame it also checks the boss's
 * current percent and, once that is zero or below, closes all views and navigates back to the map
 * screen.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Views.WorldBoss.Leaderboard;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy;
using Minonix.Client.Gui.Views.WorldBoss.Signals;
using Minonix.Client.Gui.Views.WorldBoss.StartBoss;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.WorldBoss
{
    public sealed class WorldBossMediator : Mediator
    {
        #region Injects

        [Inject]
        [UsedImplicitly]
        public WorldBossView View { get; private set; }

        [Inject]
        [UsedImplicitly]
        public IApp App { get; private set; }

        [Inject]
        [UsedImplicitly]
        public ISettings Settings { get; private set; }

        [Inject]
        [UsedImplicitly]
        public INavigationService NavigationService { get; private set; }

        [Inject]
        [UsedImplicitly]
        public IViewManager ViewManager { get; private set; }
        
        [Inject]
        [UsedImplicitly]
        public OpenBossStartViewSignal OpenBossStartViewSignal { get; private set; }
        
        [Inject]
        [UsedImplicitly]
        public OpenBossChestInfoViewSignal OpenBossChestInfoViewSignal { get; private set; }
        
        [Inject]
        [UsedImplicitly]
        public OpenBossLeaderboardViewSignal OpenBossLeaderboardViewSignal { get; private set; }

        [Inject]
        [UsedImplicitly]
        public OpenSelectArmyViewSignal OpenSelectArmyViewSignal { get; private set; }

        [Inject]
        [UsedImplicitly]
        public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }

        #endregion

        public override void OnRegister()
        {
            // The base registration runs before the listeners are added, and OnRemove removes the
            // listeners before the base removal, mirroring this order.
            base.OnRegister();

            OpenBossStartViewSignal.AddListener(OnOpenStartView);
            OpenBossChestInfoViewSignal.AddListener(OnOpenChestInfoView);
            OpenBossLeaderboardViewSignal.AddListener(OnOpenLeaderboardView);
            OpenSelectArmyViewSignal.AddListener(OnOpenSelectArmyView);
        }

        public override void OnRemove()
        {
            OpenBossStartViewSignal.RemoveListener(OnOpenStartView);
            OpenBossChestInfoViewSignal.RemoveListener(OnOpenChestInfoView);
            OpenBossLeaderboardViewSignal.RemoveListener(OnOpenLeaderboardView);
            OpenSelectArmyViewSignal.RemoveListener(OnOpenSelectArmyView);

            base.OnRemove();
        }

        [UsedImplicitly]
        private void Update()
        {
            // This check runs each frame the mediator is enabled; a CurrentPercent of 0 or less
            // leaves the world boss screen by closing every view and navigating to the map screen.
            if (this.App.WorldBossInfo.CurrentPercent > 0)
                return;

            ViewManager.CloseAllViews(true);
            NavigationService.Navigate<MapScreenView>(NavigationService.GetScreen<MapScreenView>());
        }

        #region Handlers

        private void OnOpenStartView()
        {
            View.OpenView<BossStartView>(App.WorldBossInfo);

            // The statistics event is sent only after the view is opened, with no extra arguments.
            SendStatisticEventSignal.Dispatch(StatisticsEventType.WorldBossOpenView, SendStatisticEventSignal.EmptyArgs);
        }

        private void OnOpenChestInfoView()
        {
            
        }

        private void OnOpenLeaderboardView()
        {
            View.OpenView<BossLeaderboardView>(App.WorldBossInfo);
        }

        private void OnOpenSelectArmyView()
        {
            // The used army is refreshed for the current time and the settings' troop refresh day
            // offset before the mapper builds the model, so the select view reflects the refreshed
            // state.
            App.WorldBossInfo.BossInfo.UpdateUsedArmy(App.CurrentTime, App.WorldBossInfo.BossSettings.TroopsRefreshDayOffset);

            var model = new SelectArmyDataMapper(App.UserInfo, App.WorldBossInfo).GetData();
            View.OpenView<SelectArmyView>(model);

            SendStatisticEventSignal.Dispatch(StatisticsEventType.WorldBossOpenSelectArmy, SendStatisticEventSignal.EmptyArgs);
        }

        #endregion
    }
}
