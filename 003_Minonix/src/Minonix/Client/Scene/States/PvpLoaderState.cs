/*
 * Waits for a PvP match. OnInitialize keeps the device awake and subscribes to the battle
 * manager's timeout and completion events and the view's cancel click. It then shows the view,
 * whose show callback starts the search. Every exit path calls RemoveListeners, so no handler
 * fires after the state moves on. Begin failure, timeout and a confirmed cancel end in
 * LoadSceneCompleted. A completed search initializes the battle and, once the view's success
 * display calls back, starts the other state machine. ShowLoader and OnSearchCompleted are virtual
 * for subclasses.
 */
using Minonix.Client.Scene;
using Minonix.Client.Statistics;
using Minonix.Client.Statistics.Events;
using Motor.Protocol.Messages;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui;
using Minonix.Client.Network;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;
using Scripts.Loading;
using Minonix.Client.Core.StateMachine;
using Minonix.Client.Scripts.Scene.States;

namespace Minonix.Client.Scene.States
{
    public class PvpLoaderState : SceneState
    {
        protected PvpLoaderView _pvpLoaderView;
        protected IBattleManager _battleManager;
        private Statistics.Signals.SendStatisticEventSignal _sendStatisticEventSignal;
        /// <summary>
        /// Second scene machine, sent Start when the battle scene is to be loaded.
        /// </summary>
        protected readonly IStateMachine<SceneStateCommand> _anotherStateMachine;

        public PvpLoaderState(PvpLoaderView pvpLoaderView, IStateMachine<SceneStateCommand> anotherStateMachine)
        {
            this._pvpLoaderView = pvpLoaderView;
            this._anotherStateMachine = anotherStateMachine;
            _battleManager = MonoSingleton<NetworkManager>.Instance.BattleManager;
        }

        protected override void OnInitialize()
        {
            App.Instance.NeverSleep = true;
            // Resolved here rather than in the constructor, so it is null until OnInitialize; its
            // two users run only from handlers subscribed on the next lines.
            _sendStatisticEventSignal = GuiBootstrap.Instance.GuiContext.injectionBinder.GetInstance<Statistics.Signals.SendStatisticEventSignal>();
            _battleManager.SearchTimeout += OnSearchTimeout;
            _battleManager.SearchCompleted += OnSearchCompleted;
            _pvpLoaderView.OnClickCancelAction += CancelButtonOnClick;
            ShowLoader();
        }

        protected virtual void ShowLoader()
        {
            _pvpLoaderView.Show(() =>
            {
                // The search request is sent from the view's Show callback, with the player
                // champion's BaseId and false.
                _battleManager.BeginSearch(App.Instance.PlayerChampion.BaseId, false,
                    OnBeginSearchSucceed, OnBeginSearchFailed);
            });
        }

        protected void OnBeginSearchSucceed(BeginPvpSearchSuccess succeed)
        {
            LogService.Log(this, LogType.PvP, "Begin pvp search succeed");
        }

        protected void OnBeginSearchFailed(BeginPvpSearchFail failed)
        {
            LogService.Warning(this, LogType.PvP, "Begin pvp search failed: " + failed.Reason);
            RemoveListeners();
            // The view receives OnSearchFailed as the callback for finishing its failure display.
            _pvpLoaderView.SearchFailed(OnSearchFailed);
        }

        protected void RemoveListeners()
        {
            _battleManager.SearchTimeout -= OnSearchTimeout;
            _battleManager.SearchCompleted -= OnSearchCompleted;
            _pvpLoaderView.OnClickCancelAction -= CancelButtonOnClick;
        }

        private void OnSearchFailed()
        {
            RemoveListeners();
            StateMachine.Transition(SceneStateCommand.LoadSceneCompleted);
        }

        private void CancelButtonOnClick()
        {
            _sendStatisticEventSignal.Dispatch(StatisticsEventType.PvpClickCancelSearch);
            // Listeners stay attached until the server confirms the cancel, so a match found
            // meanwhile is still handled; a failed cancel only logs and the search goes on.
            _battleManager.CancelSearch(OnCancelSearchSucceed, OnCancelSearchFailed);
        }

        private void OnCancelSearchSucceed(CancelPvpSearchSuccess succeed)
        {
            LogService.Log(this, LogType.PvP, "Cancel pvp search succeed");
            RemoveListeners();
            StateMachine.Transition(SceneStateCommand.LoadSceneCompleted);
        }

        private void OnCancelSearchFailed(CancelPvpSearchFail failed)
        {
            LogService.Warning(this, LogType.PvP, "Cancel pvp search failed: " + failed.Reason);
        }

        protected virtual void OnSearchCompleted(PvpSearchCompleted message)
        {
            RemoveListeners();
            // Settings are cleared before InitializeBattle builds the battle from the message.
            App.Instance.BattleSettings = null;
            var battleService = new Scripts.Core.Services.BattleService();
            battleService.InitializeBattle(message, false);
            _pvpLoaderView.SearchSuccess(LoadBattleScene, message.Opponent.Name, message.Opponent.Score);
        }

        private void OnSearchTimeout(PvpSearchTimedout message)
        {
            _sendStatisticEventSignal.Dispatch(StatisticsEventType.PvpNoOpponentFound);
            LogService.Log(this, LogType.PvP, "Pvp search timeout");
            RemoveListeners();
            _pvpLoaderView.SearchFailed(OnSearchFailed);
        }

        private void LoadBattleScene()
        {
            // The other machine is started before this one moves to ShowCompleted.
            _anotherStateMachine.Transition(SceneStateCommand.Start);
            StateMachine.Transition(SceneStateCommand.ShowCompleted);
        }
    }
}
