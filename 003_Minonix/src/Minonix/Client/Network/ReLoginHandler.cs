/*
 * Rebuilds a game session from scratch as a guest by chaining asynchronous calls on the network
 * manager, each started from the previous step's success handler: authenticate, store the ticket
 * and guest keys, open the frontend session, log in, initialize the user profile, then fetch the
 * inbox. Only a successful inbox fetch fires the success callback. A failure at any step ends the
 * chain through the failure callback, whose flag is true only when authentication answered with a
 * non-Ok status. Chat initialization is dispatched as soon as the session opens, without waiting
 * for login to finish.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Core.Domain;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui;
using Minonix.Utils.Logger;
using Motor.Client.Network;
using Motor.Client.Network.Event;
using Motor.Protocol.Authentication;
using Motor.Protocol.Messages;
using Motor.Shared;
using static Core.Services.Chat.ChatSignals;
using strange.framework.api;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Network
{
    public class ReLoginHandler : IDisposable
    {
        private IApp _app;
        /// <summary>
        /// Optional callbacks; either may be null, in which case that outcome is silently dropped.
        /// </summary>
        private Action _succeed;
        private Action<bool> _failed;

        public ReLoginHandler(IApp app, Action succeed, Action<bool> failed)
        {
            _app = app;
            _succeed = succeed;
            _failed = failed;
        }

        public void Dispose()
        {
        }

        public void Login()
        {
            var authData = new UserData();
            // Guest credentials are built for the current environment, and the platform and client
            // version are stamped on before sending.
            authData.InitializeGuestData(MonoSingleton<AppManager>.Instance.Environment.Prefix);
            authData.DeviceData.Platform = App.Instance.BuildInfo.Platform;
            authData.DeviceData.ClientVersion = App.Instance.BuildInfo.BundleVersionName;
            
            // A transport-level authentication failure goes through Failed() with the flag false,
            // unlike a non-Ok status reply.
            MonoSingleton<NetworkManager>.Instance.Authenticate(_app.Endpoints.Authentication.AbsoluteUri, authData, OnAuthenticateSucceed, fail => Failed());
        }

        private void OnAuthenticateSucceed(AuthenticationResponse response)
        {
            // An answered but rejected authentication is the one case reported with the flag true.
            if (response.Status != AuthenticationResponseStatus.Ok)
            {
                Failed(true);
                return;
            }
            _app.UserData.Ticket = response.Ticket;                 
            _app.UserData.CharacterId = response.CharacterId;
            _app.UserData.LinkedSocialId = response.LinkedFacebookId;
            // The returned account id and private key are saved as guest data, so a later guest
            // login can reuse this account.
            _app.UserData.SaveGuestData(new GuestAuthenticationData()
            {
                AccountId = response.AccountId,
                PrivateKey = response.PrivateKey
            });

            // An empty ticket is logged as an error, but the flow still continues and opens the
            // session.
            if (response.Ticket == ObjectId.Empty)
            {
                LogService.Error(this, LogType.Network, "Received Game Server token {0}", response.Ticket);
            }

            // The session is opened unencrypted, with an 8192-byte receive buffer and a 10-second
            // receive timeout.
            var clientConfig = new MotorClientConfig()
            {
                Encrypted = false,
                ReceiveBufferSize = 8192,
                ReceiveTimeout = TimeSpan.FromSeconds(10)
            };            

            // The handler is attached before OpenSession so it is in place when the opened event
            // is raised.
            MonoSingleton<NetworkManager>.Instance.SessionOpened += OnSessionOpened;
            MonoSingleton<NetworkManager>.Instance.OpenSession(_app.Endpoints.Frontend.Host, _app.Endpoints.Frontend.Port, clientConfig);
        }

        private void OnSessionOpened(SessionOpenedEvent sessionOpenedEvent)
        {
            // Detaching first means later session openings do not start a second login from this
            // handler.
            MonoSingleton<NetworkManager>.Instance.SessionOpened -= OnSessionOpened;
            MonoSingleton<NetworkManager>.Instance.Login(_app.UserData, OnLoginSucceed, fail => Failed());

            // The chat signal is fetched from the GUI injection binder and dispatched right after
            // the login request is sent, not after it succeeds.
            InitializeChatSignal initializeChatSignal = GuiBootstrap.Instance.GuiContext.injectionBinder.GetInstance<InitializeChatSignal>();
            initializeChatSignal.Dispatch();
        }
        
        private void OnLoginSucceed(LoginSuccess succeed)
        {
            MonoSingleton<NetworkManager>.Instance.UserInit(InitUserSucceed, fail => Failed());
        }

        private void InitUserSucceed(InitUserProfileSuccess response)
        {
            App.Instance.InitUser(response);
            MonoSingleton<NetworkManager>.Instance.GetInbox(success => Succeed(), fail => Failed());
        }

        /// <summary>
        /// Single exit for every failing step; error defaults to false, so only the authentication
        /// status check passes true.
        /// </summary>
        private void Failed(bool error = false)
        {
            if (_failed != null)
            {
                _failed(error);
            }
        }

        private void Succeed()
        {
            if (_succeed != null)
            {
                _succeed();
            }
        }
    }
}
