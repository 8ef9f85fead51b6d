/*
 * Drives start-up from the splash screen into the game. A start button picks the app mode, and Run
 * resolves the login server for the chosen environment and asks it for server configuration.
 * Depending on the response status, it then shows an outdated-client or new-version popup or goes
 * on to the game server. Going on opens the loading screen, stores the asset and localization URLs
 * from the login response, reconnects the shared network client and has LoadingNew load the scene.
 * Several branches call Run again, so the whole login round trip repeats after a missing response
 * or a force-login choice.
 */
using System;
using Minonix.Client.Authorization;
using Minonix.Client.Core;
using Minonix.Client.Core.Network;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Network;
using Minonix.Client.Statistics;
using Minonix.Client.Statistics.Data;
using Minonix.Common.Types;
using Minonix.Network;
using Minonix.Network.Models;
using Facebook.Unity;
using Heroes.Client.Network;
using Braredex.Console;
using Assets.Scripts.Gui;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Common {
    [AddComponentMenu("Minonix/Common/Load Next Scene")]
    public class LoadNextScene : MonoBehaviour {

        public const string DesignEnvLoginServerUrl = "http://login.game.example/dsn/login";
        public const string LiveEnvLoginServerUrl = "http://login.game.example/live/login";
        public const string DevEnvLoginServerUrl = "http://login.game.example/dev/login";
        public const string QaEnvLoginServerUrl = "http://login.game.example/qa/login";

        [SerializeField]
        private UnityConsole _consolePrefab;

        [SerializeField]
        private bool _autoHideAfterLoad = true;

        private ResponseResolver _resolver;
        private bool? ConnectionRestoreDefault;
        private bool _connected;

        private ResponseResolver getResolver() {
            return _resolver ?? (_resolver = new ResponseResolver());
        }

        /// <summary>
        /// Run maps this to one of the four login URLs above and throws for any other value.
        /// </summary>
        public GameEnvironment Environment { get; set; }

        public static LoadNextScene Instance { get; private set; }

        /// <summary>
        /// The first copy becomes the shared instance and survives scene changes. Later copies are
        /// destroyed at the end of the frame, though they still send the analytics event below.
        /// </summary>
        private void Awake() {
            if (Instance != null) {
                Destroy(gameObject);
            } else {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }

            GaStatics.Instance.TrackDesignEvent(GaEvents.ViewOpenDragon);
        }

        public void StartOnline() {
            Load(AppMode.Online);
        }

        public void StartOffline() {
            Load(AppMode.Offline);
        }

        public void StartBattleTest() {
            Load(AppMode.BattleTest);
        }

        private void Load(AppMode mode) {
            // Starts the analytics session before the mode is stored and the flow begins.
            GaStatics.Instance.Launch();

            App.Mode = mode;
            Run();
        }

        private void Run() {
            // A battle id set earlier is kept; only an unset one gets the default.
            if (!App.BattleId.HasValue)
            {
                App.BattleId = 9;
            }

            string scene = string.Empty;
            // Only AppMode.Online is handled; Offline and BattleTest from the start buttons reach
            // the default branch and throw ArgumentOutOfRangeException.
            switch (App.Mode) {
                case AppMode.Online:
                    scene = "Map";

                    string loginServerUrl;

                    switch (Environment) {
                        case GameEnvironment.Dsn:
                            loginServerUrl = DesignEnvLoginServerUrl;
                            break;
                        case GameEnvironment.Dev:
                            loginServerUrl = DevEnvLoginServerUrl;
                            break;
                        case GameEnvironment.QA:
                            loginServerUrl = QaEnvLoginServerUrl;
                            break;
                        case GameEnvironment.Live:
                            loginServerUrl = LiveEnvLoginServerUrl;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("Environment", Environment, null);
                    }
                    Debug.Log("Selected environment: " + Environment);

                    // Statistics and Facebook are initialised on every pass through Run, including
                    // the repeat passes triggered below.
                    HopStatistics.Instance.Init();
                    FbInit();

                    ConnectToLoginServer(loginServerUrl, response =>
                    {                       
                        // A null response sends control back into Run, which repeats the whole
                        // login request.
                        if (response == null) {
                            Run();
                          
                            return;                  
                        }

                        // Any status other than Ok or the two new-version codes stops the flow.
                        // Only an outdated client gets a visible reaction: the splash screen is
                        // hidden and the connection-rejected popup is created from Resources.
                        if (response.Status != ResponseStatusCode.Ok
                            && response.Status != ResponseStatusCode.NewBinaryVersionAvailable
                            && response.Status != ResponseStatusCode.NewBinaryVersionIsMandatory) 
                        {
                            if (response.Status == ResponseStatusCode.ClientVersionIsOutdate) {
                                FindObjectOfType<SplashScreen>().gameObject.SetActive(false);

                                LoadingNew.Hide();
                                ConnectionRejectedPopup popupPrefab = Resources.Load<ConnectionRejectedPopup>("Popups/ConnectionRejectedPopup");
                                ConnectionRejectedPopup popup = Instantiate<ConnectionRejectedPopup>(popupPrefab);
                            }

                            return;
                        }

                        if (response.Status == ResponseStatusCode.NewBinaryVersionAvailable || response.Status == ResponseStatusCode.NewBinaryVersionIsMandatory) 
                        {
                            // The text says "available" for an optional update and "required" for
                            // a mandatory one.
                            string message = string.Format("A new version is {0}!\nWould you like to updated now?", (response.Status == ResponseStatusCode.NewBinaryVersionAvailable ? "available" : ("required")));

                            ViewManager.Instance.SetView("NewVersionPopup", new NoConnectionPopup.NewVersionPopupVO
                            {
                                Message = message,
                                OnResponse = (isAccepted) =>
                                {
                                    // Accepting only opens the download link and goes no further.
                                    // Declining a mandatory update quits, while declining an
                                    // optional one carries on to the game server behind the
                                    // loading screen.
                                    if (isAccepted)
                                    {
                                        Application.OpenURL(response.NewVersionUrl);
                                    }
                                    else
                                    {
                                        if (response.Status == ResponseStatusCode.NewBinaryVersionIsMandatory)
                                        {
                                            Application.Quit();
                                        }
                                        else
                                        {
                                            LoadingNew.Show(() =>
                                            {
                                                ConnectToGameServer(response, scene);
                                            });
                                        }
                                    }
                                }
                            });

                            return;
                        }
                        
                        // The game-server connection starts only after the loading screen's
                        // opening transition, since Show runs its callback after that delay.
                        LoadingNew.Show(() => {
                            ConnectToGameServer(response, scene);
                        });

                    });
                    
                    break;
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }

            // Runs right after the login request is sent, without waiting for its answer, and
            // creates or removes the debug console to match App.IsDebug.
            if (App.IsDebug && UnityConsole.Instance == null) {
                Instantiate(_consolePrefab);
            } else if (!App.IsDebug && UnityConsole.Instance != null) {
                Destroy(UnityConsole.Instance.gameObject);
            }
        }

        private void ConnectToGameServer(UserLoginResponse response, string scene) {
            App.AssetsUrl = response.AssetsUrl;
            App.LocalizationUrl = response.Lang;
            App.UiLocalizationUrl = response.LangUi;

            // Saved progress on the server makes the player choose first. Restoring forces login
            // and drops the guest id, while continuing as guest switches to production auth with
            // the guest id. Either way, Run starts the login again with the changed auth info.
            if (response.HasProgress) {
                GameObject go = GameObject.Find("ForceLoginPopupCanvas");
                // The popup is found by the canvas object's name and its first child, so the scene
                // must contain that object laid out this way.
                ForceLoginPopup popup = go.transform.GetChild(0).GetComponent<ForceLoginPopup>();
                popup.Show();
                popup.OnAnswer += (answer) => {
                    if (answer == ForceLoginPopup.Answer.RestoreGame) {
                        App.AuthInfo.ForceLogin = true;
                        App.AuthInfo.GuestId = null;
                    } else if (answer == ForceLoginPopup.Answer.ContinueAsGuest) {
                        App.AuthInfo.AuthType = AuthType.Production;
                        App.AuthInfo.Id = App.GuestId;
                    }
                    Run();
                };
            } else {
                var config = new ClientConfig {
                    Key = "YOUR_CLIENT_KEY",
                    Encryption = true,
                    ReceiveBufferSize = 8192,
                    Compression = true
                };

                var connectionSettings = response.ConnectionSettings;
                GaStatics.Instance.TrackDesignEvent(GaEvents.LoadingStart);
                // Once the network connects, OnDataReady hands the target scene to LoadingNew.
                LoadOnline(connectionSettings, config, () => {
                    OnDataReady(scene);
                });
            }
        }

        private void ConnectToLoginServer(string loginServerUrl, Action<UserLoginResponse> onResponseHandler) {
            GameServersConfigsRequester.Instance.Request(loginServerUrl, App.AuthInfo, onResponseHandler);
        }

        private void OnDataReady(string scene) {
            // LoadLevel runs the download queue and starts the scene load. Hide only marks the
            // overlay to close, and LoadingNew.Update closes it once the scene has finished
            // loading.
            LoadingNew.LoadLevel(scene);
            LoadingNew.Hide();
        }

        private void LoadOnline(ServerConnectionSettings connectionSettings, ClientConfig config, Action onComplete) {
            // The existing connection is disposed first, so Connect starts from a closed client.
            MonoSingleton<AppManager>.Instance.Network.Dispose();

            MonoSingleton<AppManager>.Instance.Network.Connect(connectionSettings, config, success => {
                // On failure the loading screen is asked to hide and the flow ends there; no scene
                // is loaded.
                if (!success) {
                    LoadingNew.Hide();
                    return;
                }
                onComplete();
                HopStatistics.Instance.TrackLaunchFirstDayEvent();
            });
        }

        private void FbInit() {
            // The release flag chooses between the live and QA Facebook app ids; both callbacks
            // passed here only write error-level log entries.
            FB.Init(
                AppStatics.Release ? AppStatics.FacebookSettingsAppId : AppStatics.QaFacebookSettingsAppId,
                FacebookSettings.Cookie,
                FacebookSettings.Logging,
                FacebookSettings.Status,
                FacebookSettings.Xfbml,
                FacebookSettings.FrictionlessRequests,
                null,
                "en_US",
                OnHideUnity,
                OnInitComplete);
        }

        private void OnInitComplete() {
            string res = string.Format ("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'", FB.IsLoggedIn, FB.IsInitialized);
			Debug.LogError (res);
		}

		private void OnHideUnity(bool isGameShown) {
			Debug.LogError("Is game shown: " + isGameShown);
		}


    }
}
