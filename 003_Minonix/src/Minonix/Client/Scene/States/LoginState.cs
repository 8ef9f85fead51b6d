/*
 * Runs the login step of scene loading. After a one-time GDRP consent stored in PlayerPrefs, it
 * fetches the endpoint list for the selected environment, then authenticates the user data against
 * the authentication endpoint. A good response fills the user data and raises the bar to 6. It
 * then completes login directly, or for socially linked users waits for one social event first.
 * Endpoint failure transitions to LoginFailed and a transport authentication failure loads the
 * Auth scene. Non-Ok statuses go to AuthenticationError, which handles updates, rejection or a
 * return to the Auth scene.
 */
namespace Minonix.Client.Scene.States
{
    using Core;
    using Gui;
    using Gui.Config;
    using Gui.Services;
    using Gui.Views;
    using Gui.Views.Popup.NoConnectionPopup;
    using Core.Domain;
    using Core.Singleton;
    using Network;
    using Common;
    using Minonix.Utils.Logger;
    using SocialNetwork.Data;
    using UnityEngine;
    using Motor.Protocol.Authentication;
    using SocialNetwork;
    using Minonix.Client.Scripts.Scene.States;

    public sealed class LoginState : ProgressState
    {
        /// <summary>
        /// PlayerPrefs key whose value 1 records acceptance; GetInt defaults to 0 when the key is
        /// absent, so a first run shows the popup.
        /// </summary>
        private const string GDRPPrefs = "GDRP";

        private readonly IServerStatistics _serverStatistics;

        private readonly AppMode _mode;

        private readonly IUserData _userData;

        private readonly Minonix.Client.Network.Environment.IEnvironment _environment;

        /// <summary>
        /// Dependencies are read from the App, AppManager and GuiBootstrap singletons here, so
        /// those must be set up before this state is constructed.
        /// </summary>
        public LoginState(IDownloadingProgressBar progressBar, AppMode appMode) : base(progressBar)
        {
            _mode = appMode;
            _userData = App.Instance.UserData;
            _environment = MonoSingleton<AppManager>.Instance.Environment;

            GuiContext context = GuiBootstrap.Instance.GuiContext;
            _serverStatistics = context.injectionBinder.GetInstance<IServerStatistics>();
        }

        protected override void OnInitialize()
        {
            ProgressBar.Progress = 5.0f;

            LogService.Log(this, Minonix.Core.Logger.LogType.None, "Selected environment <{0}>", _environment.Prefix);

            App.Instance.Mode = _mode;

            // Only an accepted consent lets the flow reach GetEndpoints; otherwise it waits on the
            // popup's response.
            if (PlayerPrefs.GetInt(GDRPPrefs, 0) == 1)
            {
                GetEndpoints(_environment);
            }
            else
            {
                ShowGDRP();
            }
        }

        private void ShowGDRP()
        {
            // Declared before assignment so the response callback can capture the variable and
            // close the popup that SetView returns.
            AbstractView gdrpPopup = null;
            gdrpPopup = MonoSingleton<ViewManager>.Instance.SetView("GDRPPopup",
                new GDRPPopupVO(true)
                {
                    Layer = LayerMask.NameToLayer("Loading"),
                    OnResponse = (isAccepted) => {
                        // A refusal does nothing: the popup stays open and no request is sent, so
                        // login cannot proceed until the user accepts.
                        if (isAccepted)
                        {
                            gdrpPopup.Close();
                            // Saved before the request, so later runs skip the popup even if this
                            // endpoint request fails.
                            PlayerPrefs.SetInt(GDRPPrefs, 1);
                            GetEndpoints(_environment);
                        }
                    }
                }
            );
        }

        private void GetEndpoints(Minonix.Client.Network.Environment.IEnvironment environment)
        {
            MonoSingleton<NetworkManager>.Instance.GetEndpoints(environment.EndpointsUrl, OnGetEndpointsSucceed,
                OnGetEndpointsFailed);
        }

        private void OnGetEndpointsSucceed(Endpoints endpoints)
        {
            LogService.Log(this, Minonix.Core.Logger.LogType.Network, "On get endpoints succeed");

            // Stored on App before authenticating because AuthenticationError later reads its
            // AppUrl.
            App.Instance.Endpoints = endpoints;
            _serverStatistics.Initialize(endpoints.Statistics);
            MonoSingleton<NetworkManager>.Instance.Authenticate(
                endpoints.Authentication.AbsoluteUri,
                this._userData,
                OnAuthenticateSucceed,
                OnAuthenticateFailed);
        }

        private void OnGetEndpointsFailed(string reason)
        {
            LogService.Error(this, Minonix.Core.Logger.LogType.Network, "Can't get endpoints {0}", reason);
            StateMachine.Transition(SceneStateCommand.LoginFailed);
        }

        private void OnAuthenticateSucceed(Motor.Protocol.Authentication.AuthenticationResponse response)
        {
            // Non-Ok statuses are handled by AuthenticationError, which for an optional update may
            // call this method again with Status set to Ok.
            if (response.Status != AuthenticationResponseStatus.Ok)
            {
                AuthenticationError(response);
                return;
            }

            _userData.Ticket = response.Ticket;
            _userData.CharacterId = response.CharacterId;
            _userData.LinkedSocialId = response.LinkedFacebookId;
            // The account id and private key from the response are kept as guest data.
            _userData.SaveGuestData(new Motor.Protocol.Authentication.GuestAuthenticationData()
            {
                AccountId = response.AccountId,
                PrivateKey = response.PrivateKey
            });
            _userData.SocialGameFriendsCount = 0;

            if (response.Ticket == Motor.Shared.ObjectId.Empty)
            {
                LogService.Error(this, Minonix.Core.Logger.LogType.Network, "Received Game Server token {0}", response.Ticket);
            }

            LogService.Log(this, Minonix.Core.Logger.LogType.Network, "Account Id <{0}>", _userData.GuestAuthenticationData.AccountId);
            LogService.Log(this, Minonix.Core.Logger.LogType.Network, "Characteer Id <{0}>", _userData.CharacterId);

            ProgressBar.Progress = 6;

            LogService.Log(this, Minonix.Core.Logger.LogType.Loading, "OnUserLoginResponse {0}", response.Status);
            Supersonic.Agent.start();
            Supersonic.Agent.initRewardedVideo("YOUR_SUPERSONIC_APP_KEY", _userData.CharacterId.ToString());

            // Listeners are added before the request is dispatched, so a response raised during
            // Dispatch is still caught. Cancel, error and the friends result all end in
            // OnLoginFailed, so login completes whatever the social outcome.
            if (_userData.SocialLinked)
            {
                SocialBootstrap.Instance.SocialNetworkContext.dispatcher.AddListener(SocialEvent.LOGIN_CANCEL,
                    OnLoginFailed);
                SocialBootstrap.Instance.SocialNetworkContext.dispatcher.AddListener(SocialEvent.LOGIN_ERROR,
                    OnLoginFailed);
                SocialBootstrap.Instance.SocialNetworkContext.dispatcher.AddListener(
                    SocialEvent.ON_GET_USER_AND_FRIENDS,
                    OnGetFriendsSuccess);
                SocialBootstrap.Instance.SocialNetworkContext.dispatcher.Dispatch(SocialEvent.GET_USER_AND_FRIENDS);
            }
            else
            {
                StateMachine.Transition(SceneStateCommand.LoginCompleted);
            }
        }

        /// <summary>
        /// Shared exit for the social branch: it removes all three listeners so only the first
        /// social event acts, then transitions to LoginCompleted rather than to a failure command.
        /// </summary>
        private void OnLoginFailed()
        {
            SocialBootstrap.Instance.SocialNetworkContext.dispatcher.RemoveListener(SocialEvent.LOGIN_CANCEL,
                OnLoginFailed);
            SocialBootstrap.Instance.SocialNetworkContext.dispatcher.RemoveListener(SocialEvent.LOGIN_ERROR,
                OnLoginFailed);
            SocialBootstrap.Instance.SocialNetworkContext.dispatcher.RemoveListener(
                SocialEvent.ON_GET_USER_AND_FRIENDS, OnGetFriendsSuccess);

            StateMachine.Transition(SceneStateCommand.LoginCompleted);
        }

        private void OnGetFriendsSuccess()
        {
            // Friends retrieval is signalled to the GUI before the shared exit cleans up and
            // completes login.
            var getSocialFriendSignal = GuiBootstrap.Instance.GuiContext.injectionBinder.GetInstance<GetSocialFriendsSignal>();
            getSocialFriendSignal.Dispatch();

            OnLoginFailed();
        }

        private void AuthenticationError(AuthenticationResponse response)
        {
            LogService.Error(this, Minonix.Core.Logger.LogType.Network, "Authentification Error {0}", response.Status);

            // ClientOutdated makes the update mandatory; RecommendedUpdate makes it optional.
            if (response.Status == AuthenticationResponseStatus.ClientOutdated ||
                response.Status == AuthenticationResponseStatus.RecommendedUpdate)
            {
                var isRequired = response.Status == AuthenticationResponseStatus.ClientOutdated;

                // Endpoints were stored in OnGetEndpointsSucceed before authentication started,
                // and the URL string is captured once for the popup callback.
                var appUrl = App.Instance.Endpoints.AppUrl;
                string appUrlStr = null;

                if (appUrl != null)
                    appUrlStr = appUrl.OriginalString;
                else
                    LogService.Error(this, Minonix.Core.Logger.LogType.Data, "Endpoints.AppUrl is null");

                AbstractView newVerPopup = null;
                newVerPopup = MonoSingleton<ViewManager>.Instance.SetView("NewVersionPopup",
                    new NewVersionPopupVO(isRequired)
                    {
                        Layer = LayerMask.NameToLayer("Loading"),
                        OnResponse = (isAccepted) => {
                            // Accepting opens the app URL and leaves the popup open; declining a
                            // required update does nothing, so the user cannot continue.
                            if (isAccepted)
                            {
                                Application.OpenURL(appUrlStr);
                            }
                            else if (!isRequired)
                            {
                                newVerPopup.Close();
                                // The same response object is marked Ok and replayed through
                                // OnAuthenticateSucceed, which then takes its normal path.
                                response.Status = AuthenticationResponseStatus.Ok;
                                OnAuthenticateSucceed(response);
                            }
                        }
                    }
                );
            }
            else if (response.Status == AuthenticationResponseStatus.AccessDenied)
            {
                // Access denied hides the splash screen and shows a connection-rejected popup on
                // the Loading layer, with no state transition.
                GameObject.FindObjectOfType<Assets.Scripts.Gui.SplashScreen>().gameObject.SetActive(false);

                var popupPrefab = Resources.Load<Gui.Views.Popup.ConnectionRejectedPopup>("Prefabs/Popups/ConnectionRejectedPopup");
                var popup = GameObject.Instantiate<Gui.Views.Popup.ConnectionRejectedPopup>(popupPrefab);
                popup.gameObject.SetLayerRecursively(LayerMask.NameToLayer("Loading"));
            }
            else
            {
                // Any other status restarts at the Auth scene, as a transport failure does.
                MonoSingleton<SceneLoader>.Instance.LoadSceneImmediately("Auth");
            }
        }

        private void OnAuthenticateFailed(string reason)
        {
            LogService.Error(this, Minonix.Core.Logger.LogType.Network, "Can't authenticate {0}", reason);
            MonoSingleton<SceneLoader>.Instance.LoadSceneImmediately("Auth");
        }
    }
}
