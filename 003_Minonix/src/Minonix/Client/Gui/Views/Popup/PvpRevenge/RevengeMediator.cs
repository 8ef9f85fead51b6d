/*
 * Connects the revenge prompt popup to the battle manager taken from the NetworkManager singleton.
 * OnRegister subscribes to two sources: the manager's revenge-cancel and search-completed events,
 * and the view's accept and refuse signals. OnRemove removes the same four subscriptions, so the
 * manager's handlers do not outlive the mediator. Refusing asks the server to cancel and closes
 * the popup on either reply, while accepting closes the popup at once and sends the accept
 * request. The battle itself starts from the search-completed event, which sets up the battle and
 * loads the Battle scene.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Network;
using Minonix.Client.Scene;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Protocol.Messages;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.Popup.PvpRevenge
{
    public class RevengeMediator : Mediator
    {
        [Inject]
        public AskRevengePopup View { get; set; }

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public IViewManager ViewManager { get; set; }

        private IBattleManager _battleManager;

        public override void OnRegister()
        {
            base.OnRegister();

            // The battle manager is read once here, and OnRemove unsubscribes from this same
            // stored instance, not from whatever the singleton holds later.
            _battleManager = MonoSingleton<NetworkManager>.Instance.BattleManager;

            _battleManager.PvpRevengeCanceled += OnPvpRevengeCanceled;
            _battleManager.SearchCompleted += OnSearchCompleted;

            View.OnAcceptSignal.AddListener(OnAccept);
            View.OnRefuseSignal.AddListener(OnRefuse);
        }

        private void OnPvpRevengeCanceled(PvpRevengeCanceled pvpRevengeCanceled)
        {
            View.OnPvpRevengeCanceled();
        }

        private void OnRefuse()
        {
            // The success and fail callbacks both close the view, so a refusal always ends the
            // popup; a failure reason is only logged.
            _battleManager.CancelRevenge(OnRefuseSuccess, OnRefuseFail);
        }

        private void OnRefuseFail(PvpCancelRevengeFail pvpCancelRevengeFail)
        {
            LogService.Log(this, LogType.Network, "OnRefuseFail: {0}", pvpCancelRevengeFail.Reason);

            View.Close();
        }

        private void OnRefuseSuccess(PvpCancelRevengeSuccess pvpCancelRevengeSuccess)
        {
            View.Close();
        }

        private void OnAccept()
        {
            // The popup closes before the request is sent, and OnAcceptSuccess has an empty body,
            // so on success the next visible step comes from OnSearchCompleted.
            View.Close();

            _battleManager.AcceptRevenge(OnAcceptSuccess, OnAcceptFail);
        }

        private void OnSearchCompleted(PvpSearchCompleted pvpSearchCompleted)
        {
            LogService.Log(this, LogType.Network, "OnSearchCompleted ");

            App.BattleSettings = null;

            var battlementService = new BattleService();
            battlementService.InitializeBattle(pvpSearchCompleted, false);

            // Views are closed before the Battle scene is requested, after the battle has been set
            // up from the search result.
            ViewManager.CloseAllViews(true);

            MonoSingleton<SceneLoader>.Instance.LoadScene("Battle");
        }

        private void OnAcceptFail(PvpAcceptRevengeFail pvpAcceptRevengeFail)
        {
            LogService.Log(this, LogType.Network, "OnAcceptFail: {0}", pvpAcceptRevengeFail.Reason);

            View.Close();
        }

        private void OnAcceptSuccess(PvpAcceptRevengeSuccess pvpAcceptRevengeSuccess)
        {
        }

        public override void OnRemove()
        {
            _battleManager.PvpRevengeCanceled -= OnPvpRevengeCanceled;
            _battleManager.SearchCompleted -= OnSearchCompleted;

            View.OnAcceptSignal.RemoveListener(OnAccept);
            View.OnRefuseSignal.RemoveListener(OnRefuse);

            base.OnRemove();
        }
    }
}
