/*
 * Handles the two answers of ConnectNativeAlertView. Yes closes the network session with reason
 * Bye. Cancel signs out of Google Play Games when Unity's social local user is authenticated. Both
 * answers then close the view, and the listeners live from OnRegister until OnRemove.
 */
using Minonix.Client.Common;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Popup.YesNo;
using Minonix.Client.Network;
using JetBrains.Annotations;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using Minonix.Client.SmartLocalizationHelpers;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Core;
using strange.extensions.context.api;

namespace Minonix.Client.Gui.Views.Popup.ConnectNative
{
    public sealed class ConnectNativeAlertMediator : Mediator
    {
        [Inject, UsedImplicitly]
        public ConnectNativeAlertView View { get; private set; }

        [Inject, UsedImplicitly]
        public IApp App { get; private set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER), UsedImplicitly]
        public IEventDispatcher Dispatcher { get; private set; }

        public override void OnRegister()
        {
            base.OnRegister();

            View.YesSignal.AddListener(OnYes);
            View.CancelSignal.AddListener(OnNo);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            View.YesSignal.RemoveListener(OnYes);
            View.CancelSignal.RemoveListener(OnNo); 
        }

        private void OnYes()
        {
            // The session is closed before the view, so the view's Close runs after the network
            // shutdown has been requested.
            NetworkManager.Instance.CloseSession(SessionClosed.ReasonClosed.Bye);

            View.Close();
        }

        private void OnNo()
        {
			// Sign-out is attempted only for an authenticated local user; otherwise cancel just
			// closes the alert.
			if (UnityEngine.Social.localUser.authenticated)
            {
                GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            }
            View.Close();
        }
    }
}
