/*
 * Connects the Facebook alert view's Yes and Cancel signals to the network login. Yes connects to
 * the authentication endpoint with the guest data plus the Facebook user id and token, and passes
 * the server response to the data's callback. A connection error logs the social session out and
 * reports Failed; Cancel reports Failed directly. Both paths close the view.
 */
using Minonix.Client.Common.Config;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Motor.Protocol.Authentication;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.api;
using Minonix.Client.Network;
using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Data.Statics;
using JetBrains.Annotations;
using Motor.Shared;
using Minonix.Core.Logger;
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.Facebook
{
    public sealed class FacebookAlertPopupMediator : strange.extensions.mediation.impl.Mediator
    {
        #region Properties

        [Inject, UsedImplicitly]
        public FacebookAlertPopupView View { get; private set; }

        [Inject, UsedImplicitly]
        public IApp App{ get; private set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER), UsedImplicitly]
        public IEventDispatcher Dispatcher { get; private set; }

        #endregion

        #region Common Methods

        public override void OnRegister()
        {
            base.OnRegister();

            // Both listeners receive the view's FacebookAlertData, which carries the callback to
            // report through.
            View.YesSignal.AddListener(OnYes);
            View.CancelSignal.AddListener(OnNo);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.YesSignal.RemoveListener(OnYes);
            View.CancelSignal.RemoveListener(OnNo);
        }

        #endregion

        #region Methods

        private void OnYes(FacebookAlertData data)
        {
            // The outcome comes back only through the two callbacks. The view closes right after
            // this call returns, without waiting for them.
            NetworkManager.Instance.Connect(
                App.Endpoints.Authentication.ToString(),
                App.UserData.GuestAuthenticationData,
                new FacebookAuthenticationData
                {
                    UserId = SocialApiStatics.UserId, Token = SocialApiStatics.AccessToken
                },
                (ConnectResponse response) => { data.ConnectResponce(response); },
                (string error) =>
                {
                    // Logout is dispatched before the failure is passed to the caller.
                    Dispatcher.Dispatch(SocialEvent.LOGOUT);
                    data.ConnectResponce(new ConnectResponse { Status = ConnectResponse.ConnectStatus.Failed });
                }
            );

            View.Close();
        }

        private void OnNo(FacebookAlertData data)
        {
            // Declining is reported in the same shape as a connection failure.
            data.ConnectResponce(new ConnectResponse { Status = ConnectResponse.ConnectStatus.Failed });
            View.Close();
        }

        #endregion
    }
}
