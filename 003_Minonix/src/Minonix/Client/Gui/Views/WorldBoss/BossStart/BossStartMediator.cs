/*
 * A mediator for the boss start view that forwards its four signals. Back goes to navigation,
 * battle to the army selection signal, chest info to the rewards popup, and leaderboard to the
 * leaderboard signal. Listeners are attached in OnRegister and removed in OnRemove.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.WorldBoss.Signals;
using Minonix.Client.Gui.Views.WorldBoss.StartBoss;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;

#pragma warning disable 0169

namespace Minonix.Client.Gui.Views.WorldBoss.BossStart
{
    public sealed class BossStartMediator : Mediator
    {
        [Inject, UsedImplicitly]
        public BossStartView View { get; private set; }

        [Inject, UsedImplicitly]
        public INavigationService NavigationService { get; private set; }

        [Inject, UsedImplicitly]
        public OpenSelectArmyViewSignal OpenBattlePreparationView { get; private set; }

        [Inject, UsedImplicitly]
        public OpenBossLeaderboardViewSignal OpenBossLeaderboardViewSignal { get; private set; }

        [Inject, UsedImplicitly]
        public IViewManager ViewManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.BackSignal.AddListener(OnBack);
            View.BattleSignal.AddListener(OnBattle);
            View.ChestInfoSignal.AddListener(OnChestInfoClick);
            View.LeaderboardSignal.AddListener(OpenLeaderboardHandler);
        }

        public override void OnRemove()
        {
            // Removes every listener added in OnRegister before the base class teardown.
            View.BackSignal.RemoveListener(OnBack);
            View.BattleSignal.RemoveListener(OnBattle);
            View.ChestInfoSignal.RemoveListener(OnChestInfoClick);
            View.LeaderboardSignal.RemoveListener(OpenLeaderboardHandler);
            base.OnRemove();
        }

        private void OpenLeaderboardHandler()
        {
            OpenBossLeaderboardViewSignal.Dispatch();
        }

        private void OnBack()
        {
            NavigationService.GoBack();
        }

        private void OnBattle()
        {
            // Battle only dispatches the signal, and whatever listens to it opens army selection.
            OpenBattlePreparationView.Dispatch();
        }

        private void OnChestInfoClick()
        {
            // The rewards popup is added on top of the current view with no data object.
            ViewManager.AddView("BossRewardsInfoPopup", null);
        }
    }
}
