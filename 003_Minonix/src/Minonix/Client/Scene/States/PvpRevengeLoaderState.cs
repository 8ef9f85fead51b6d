/*
 * Waits for an opponent to accept a revenge match. The constructor switches the view to revenge
 * mode. OnInitialize subscribes four handlers, shows the view without a callback and sends
 * AskRevenge at once. Ask failure, a server revenge cancellation and a timeout pass OnSearchFailed
 * to the view, ending in LoadRevengeFailed; a confirmed user cancel ends in the same command. A
 * completed search initializes the battle as PvpLoaderState does and starts the other machine.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Core.StateMachine;
using Minonix.Client.Network;
using Minonix.Client.Scripts.Scene.States;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;
using Motor.Protocol.Messages;
using Scripts.Loading;

namespace Minonix.Client.Scene.States
{
    public class PvpRevengeLoaderState : SceneState
    {
        private PvpLoaderView _pvpLoaderView;
        private IBattleManager _battleManager;
        private readonly IStateMachine<SceneStateCommand> _anotherStateMachine;

        public PvpRevengeLoaderState(PvpLoaderView pvpLoaderView, IStateMachine<SceneStateCommand> anotherStateMachine)
        {
            this._pvpLoaderView = pvpLoaderView;
            this._anotherStateMachine = anotherStateMachine;
            _battleManager = MonoSingleton<NetworkManager>.Instance.BattleManager;
            // Runs at construction, so the view is already in revenge mode when OnInitialize shows
            // it.
            _pvpLoaderView.InitViewForRevenge();
        }

        protected override void OnInitialize()
        {
            App.Instance.NeverSleep = true;
            _battleManager.SearchTimeout += OnSearchTimeout;
            _battleManager.SearchCompleted += OnSearchCompleted;
            _pvpLoaderView.OnClickCancelAction += CancelButtonOnClick;
            _battleManager.PvpRevengeCanceled += OnPvpRevengeCanceled;
            _pvpLoaderView.Show(null);
            // Unlike PvpLoaderState, the request is sent immediately rather than from the view's
            // Show callback.
            _battleManager.AskRevenge(OnAskRevengeSuccess, OnAskRevengeFail);
        }

        private void OnPvpRevengeCanceled(PvpRevengeCanceled pvpRevengeCanceled)
        {
            LogService.Warning(this, LogType.PvP, "OnPvpRevengeCanceled: " + pvpRevengeCanceled.Reason);
            // Listeners stay attached here and are removed when OnSearchFailed runs. The last
            // argument is true here and false in OnAskRevengeFail.
            _pvpLoaderView.RevengeCancel(false, OnSearchFailed, true);
        }

        private void OnAskRevengeFail(PvpAskRevengeFail pvpAskRevengeFail)
        {
            LogService.Warning(this, LogType.PvP, "OnAskRevengeFail: " + pvpAskRevengeFail.Reason);
            RemoveListeners();
            _pvpLoaderView.RevengeCancel(false, OnSearchFailed, false);
        }

        private void OnAskRevengeSuccess(PvpAskRevengeSuccess pvpAskRevengeSuccess)
        {
            // TimeSpan to float seconds: 1 minute 30 seconds gives 90.
            _pvpLoaderView.RevengeRequestTime = (float)pvpAskRevengeSuccess.RevengeRequestTime.TotalSeconds;
            LogService.Warning(this, LogType.PvP, "OnAskRevengeSuccess: " + pvpAskRevengeSuccess.RevengeRequestTime);
        }

        private void OnSearchFailed()
        {
            RemoveListeners();
            StateMachine.Transition(SceneStateCommand.LoadRevengeFailed);
        }

        private void CancelButtonOnClick()
        {
            // Removed before the cancel request, so no search result, server cancellation or
            // second click is handled while the cancel is pending.
            RemoveListeners();
            _battleManager.CancelRevenge(OnCancelRevengeSuccess, OnCancelRevengeFail);
        }

        /// <summary>
        /// On a failed cancel no transition happens, so the listeners are attached again and the
        /// state keeps waiting for events.
        /// </summary>
        private void OnCancelRevengeFail(PvpCancelRevengeFail pvpCancelRevengeFail)
        {
            LogService.Warning(this, LogType.PvP, "PvpCancelRevengeFail: " + pvpCancelRevengeFail.Reason);
            _battleManager.SearchTimeout += OnSearchTimeout;
            _battleManager.SearchCompleted += OnSearchCompleted;
            _pvpLoaderView.OnClickCancelAction += CancelButtonOnClick;
            _battleManager.PvpRevengeCanceled += OnPvpRevengeCanceled;
        }

        private void OnCancelRevengeSuccess(PvpCancelRevengeSuccess pvpCancelRevengeSuccess)
        {
            LogService.Warning(this, LogType.PvP, "PvpCancelRevengeSuccess ");
            // No RemoveListeners here, because CancelButtonOnClick already detached them.
            StateMachine.Transition(SceneStateCommand.LoadRevengeFailed);
        }

        private void OnSearchCompleted(PvpSearchCompleted message)
        {
            LogService.Warning(this, LogType.PvP, "OnSearchCompleted: " + message.Name);
            RemoveListeners();
            // Settings are cleared before InitializeBattle builds the battle from the message; the
            // opponent's name and score go to the view.
            App.Instance.BattleSettings = null;
            var battleService = new Scripts.Core.Services.BattleService();
            battleService.InitializeBattle(message, false);
            _pvpLoaderView.SearchSuccess(LoadBattleScene, message.Opponent.Name, message.Opponent.Score);
        }

        private void LoadBattleScene()
        {
            // The other machine goes first, then this one moves to ShowCompleted.
            _anotherStateMachine.Transition(SceneStateCommand.Start);
            StateMachine.Transition(SceneStateCommand.ShowCompleted);
        }

        private void OnSearchTimeout(PvpSearchTimedout message)
        {
            LogService.Log(this, LogType.PvP, "Pvp search timeout");
            RemoveListeners();
            // A timeout removes the listeners first, then lets the view show the failure before
            // OnSearchFailed runs.
            _pvpLoaderView.SearchFailed(OnSearchFailed);
        }

        private void RemoveListeners()
        {
            // Must mirror the four subscriptions in OnInitialize and OnCancelRevengeFail; a
            // handler left out would outlive the state.
            _battleManager.SearchTimeout -= OnSearchTimeout;
            _battleManager.SearchCompleted -= OnSearchCompleted;
            _battleManager.PvpRevengeCanceled -= OnPvpRevengeCanceled;
            _pvpLoaderView.OnClickCancelAction -= CancelButtonOnClick;
        }
    }
}
