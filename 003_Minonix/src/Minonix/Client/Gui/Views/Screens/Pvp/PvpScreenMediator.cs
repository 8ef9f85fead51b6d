/*
 * Mediator for the main PvP screen that connects the view's buttons to navigation, popups and the
 * PvP scene load. On enable it initializes the view only when the user has a league, and it sends
 * an arena-open statistic only if the user can start PvP. Battle is gated first on having a name
 * and then on deck size.
 */
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard;
using Minonix.Client.Scene;
using Minonix.Client.Statistics.Signals;
using Minonix.Client.Statistics.Events;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.Screens.Pvp
{
    public sealed class PvpScreenMediator : Mediator
    {
        [Inject]
        public PvpScreenView View { get; set; }
        [Inject]
        public INavigationService NavigationService { get; set; }
        [Inject]
        public IApp App { get; set; }
        [Inject]
        public IViewManager ViewManager { get; set; }
        [Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }  

        public override void OnRegister()
        {
            base.OnRegister();
            View.ShowPvpLeaguesInfoSignal.AddListener(OnShowPvpLeaguesInfoHandler);
            View.OnEnableSignal.AddListener(OnEnableViewHandler);
            View.BackMenuSignal.AddListener(OnBack);
            View.BattleSignal.AddListener(OnBattle);
            View.OpenLeaderboardSignal.AddListener(OnOpenLeaderboard);
        }

        /// <summary>
        /// Opens the leagues info popup by name, with no data.
        /// </summary>
        private void OnShowPvpLeaguesInfoHandler()
        {
            ViewManager.AddView("PvpLeaguesInfoPopup", null);
        }

        /// <summary>
        /// With a null league the view is not initialized at all, and only a warning with the
        /// current score is logged.
        /// </summary>
        private void OnEnableViewHandler()
        {
            if (App.PvpInfo.UserLeague != null)
            {
                if (App.UserInfo.IsCanStartPvp)
                {
                    SendStatisticEventSignal.Dispatch(StatisticsEventType.PvpOpenArena);
                }

                View.InitView();
            }
            else
            {
                LogService.Warning(this, LogType.PvP, "User Pvp league missed, userRank: ", App.PvpInfo.Score);
            }
        }

        /// <summary>
        /// Resolves the leaderboard screen instance from the navigation service and then navigates
        /// to it.
        /// </summary>
        private void OnOpenLeaderboard()
        {
            var lb = NavigationService.GetScreen<PvpLeaderboardScreenView>();
            NavigationService.Navigate(lb);
        }

        public override void OnRemove()
        {
            View.ShowPvpLeaguesInfoSignal.RemoveListener(OnShowPvpLeaguesInfoHandler);
            View.OnEnableSignal.RemoveListener(OnEnableViewHandler);
            View.BackMenuSignal.RemoveListener(OnBack);
            View.BattleSignal.RemoveListener(OnBattle);
            View.OpenLeaderboardSignal.RemoveListener(OnOpenLeaderboard);
            base.OnRemove();
        }

        private void OnBack()
        {
            NavigationService.GoBack();
        }

        private void OnBattle()
        {
            // Sent on every click, including clicks that end in a popup.
            SendStatisticEventSignal.Dispatch(StatisticsEventType.PvpClickBattle);

            // An empty name opens AskNamePopup with OnBattle as its callback, so the whole check,
            // statistic included, runs again after a name is set.
            if (string.IsNullOrEmpty(App.UserInfo.Name.Value))
            {
                ViewManager.SetView("AskNamePopup", new Popup.AskNamePopup.AskNameVo { CallbackAction = OnBattle });
            }
            else if (App.PlayerChampion.UserChampion.Deck.Units.Count >= 3)
            {
                MonoSingleton<SceneLoader>.Instance.LoadPvp();
            }
            else
            {
                ViewManager.AddView("NotEnoughResourcesPopup", new Popup.PopupVO.NotEnoughResourcesVO { Type = Popup.NotEnoughResources.NotEnoughResourcesType.Guardians, GameChampion = App.PlayerChampion });
            }
        }
    }
}
