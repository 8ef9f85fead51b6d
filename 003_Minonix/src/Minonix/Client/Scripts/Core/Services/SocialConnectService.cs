/*
 * Links the guest account to a social login. Connect stores the caller's callback first and then
 * takes one of three paths. With no account linked yet, it sends a connect request with guest and
 * social credentials. When the linked id matches the current social user, it answers Connected at
 * once. When a different account is linked, it opens an alert popup that receives the same
 * callback. Both network handlers log the outcome and forward it through the stored callback.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.Facebook;
using Minonix.Client.Network;
using Minonix.Client.SocialNetwork.Data.Statics;
using Minonix.Client.SocialNetwork.Interfaces;
using JetBrains.Annotations;
using Motor.Protocol.Authentication;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;

namespace Minonix.Client.Scripts.Core.Services
{
    public class SocialConnectService : ISocialConnectService
    {
        [Inject]
        public IApp App { get; set; }


        [Inject]
        public ISocialServiceApi Social { get; set; }

        [Inject]
        [UsedImplicitly]
        public IViewManager ViewManager { get; private set; }

        /// <summary>
        /// Set on every Connect call and read by both handlers, so a reply goes to the callback of
        /// the most recent Connect.
        /// </summary>
        private Action<ConnectResponse> _complete;

        public void Connect(Action<ConnectResponse> complete)
        {
            _complete = complete;
            if (!App.UserData.SocialLinked)
            {
                NetworkManager.Instance.Connect(App.Endpoints.Authentication.ToString(),
                                                App.UserData.GuestAuthenticationData,
                                                new FacebookAuthenticationData
                                                {
                                                    UserId = SocialApiStatics.UserId,
                                                    Token  = SocialApiStatics.AccessToken
                                                },
                                                OnCompleteHandler,
                                                OnFailedHandler);
            }
            else if (App.UserData.LinkedSocialId == SocialApiStatics.UserId)
            {
                if (_complete != null) _complete(new ConnectResponse {Status = ConnectResponse.ConnectStatus.Connected});
            }
            else
            {
                // The callback is handed to the popup rather than called here. The popup also
                // receives the linked social id and the player's level as text.
                ViewManager.AddViewToCurrent("FacebookAlertPopup", new FacebookAlertData
                                                                   {
                                                                       ConnectResponce = _complete,
                                                                       FacebookId      = App.UserData.LinkedSocialId,
                                                                       Level           = App.UserInfo.Progress.LevelInfo.Level.ToString()
                                                                   });
            }
        }

        private void OnCompleteHandler(ConnectResponse connectResponse)
        {
            LogService.Log(this, LogType.Authentication, "Facebook CharacterId: {0} Status: {1}", connectResponse.CharacterId, connectResponse.Status);
            if (_complete != null) _complete(connectResponse);
        }

        private void OnFailedHandler(string error)
        {
            LogService.Error(this, LogType.Authentication, "Facebook connect error: {0}", error);
            // The error text is only logged. The caller receives a new response whose status is
            // Failed.
            if (_complete != null) _complete(new ConnectResponse {Status = ConnectResponse.ConnectStatus.Failed});
        }
    }
}
