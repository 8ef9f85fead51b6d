/*
 * Connects the settings screen's signals to audio, scene, session and social sign-in actions.
 * OnRegister subscribes a handler to each of the view's five signals, and OnRemove unsubscribes
 * the same five, so the two lists must stay in step. A social connect first clears the cached
 * platform sign-in. It then authenticates for the build's platform and connects to the
 * authentication endpoint. Either way the attempt ends, the view's social button is re-enabled
 * through EnableSocialbutton.
 */
using Minonix.Client.Authorization;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Network;
using Minonix.Client.Scene;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.Sounds;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using GooglePlayGames;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using Motor.Protocol.Authentication;
using UnityEngine;
using JetBrains.Annotations;
using Motor.Shared.Enums;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Gui.Views.Screens.Settings
{
    public class SettingsScreenMediator : Mediator
    {
        [Inject, UsedImplicitly]
        public SettingsScreenView View { get; private set; }

        [Inject, UsedImplicitly]
        public IApp App { get; private set; }

        [Inject, UsedImplicitly]
        public IViewManager ViewManager { get; private set; }

        [Inject, UsedImplicitly]
        public IDataService DataService { get; private set; }

        [Inject, UsedImplicitly]
        public INavigationService NavigationService { get; private set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER), UsedImplicitly]
        public IEventDispatcher Dispatcher { get; private set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.BackToMenuButtonClickSignal.AddListener(BackToMenuButtonClickHandler);
            View.SoundSwitchSignal.AddListener(OnSoundSwitched);
            View.MusicSwitchSignal.AddListener(OnMusicSwitched);
            View.SocialConnectSignal.AddListener(OnSocialConnect);
            View.SignOutSignal.AddListener(SignOutSignal);
        }

        public override void OnRemove()
        {
            View.BackToMenuButtonClickSignal.RemoveListener(BackToMenuButtonClickHandler);
            View.SoundSwitchSignal.RemoveListener(OnSoundSwitched);
            View.MusicSwitchSignal.RemoveListener(OnMusicSwitched);
            View.SocialConnectSignal.RemoveListener(OnSocialConnect);
            View.SignOutSignal.RemoveListener(SignOutSignal);

            base.OnRemove();
        }

        /// <summary>
        /// Handles the view's sign-out request. The view has already set its own signed-in flag to
        /// false before dispatching, so nothing here updates the view. Platform sign-in data is
        /// cleared before the session closes.
        /// </summary>
        private void SignOutSignal()
        {
            ClearSocialLoginData();
            MonoSingleton<NetworkManager>.Instance.CloseSession(SessionClosed.ReasonClosed.Bye);
        }

        private void BackToMenuButtonClickHandler()
        {
            MonoSingleton<SceneLoader>.Instance.LoadScene("First");
        }

        /// <summary>
        /// Writes to the shared audio manager, whose SfxState the view reads in Awake to set its
        /// toggle, so the choice is reflected the next time the screen is built.
        /// </summary>
        private void OnSoundSwitched(bool turnedOn)
        {
            SoundController.AudioManager.SfxState = turnedOn;
        }

        private void OnMusicSwitched(bool turnedOn)
        {
            SoundController.AudioManager.MusicState = turnedOn;
        }

        /// <summary>
        /// Handles the sign-in request. Any existing platform login is dropped. When the user
        /// already has a linked social account, a LOGOUT event goes out on the context dispatcher
        /// before the new authentication starts. The result arrives in OnAuthenticateSucceed or
        /// OnAuthenticateFailed.
        /// </summary>
        private void OnSocialConnect()
        {
            ClearSocialLoginData();
            if (App.UserData.SocialLinked)
            {
                Dispatcher.Dispatch(SocialEvent.LOGOUT);
            }
            
            App.BattleSettings = null;
            MonoSingleton<ConnectService>.Instance.Authenticate(App.BuildInfo.Platform,
                OnAuthenticateSucceed, OnAuthenticateFailed);
        }

        /// <summary>
        /// Signs out of the play-games platform only when Social reports an authenticated local
        /// user. It then stores 1 under AllowNotSilentAuth and saves preferences at once, so the
        /// value is written even if the app closes right after.
        /// </summary>
        private void ClearSocialLoginData()
        {
            if (Social.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.SignOut();
            }

            PlayerPrefs.SetInt("AllowNotSilentAuth", 1);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Authentication alone does not store the new data. It is kept in UserData only when the
        /// connect response reports STATUS_OK or STATUS_OK_SAVED. STATUS_ALERT opens the
        /// connect-native alert popup with empty data, and any other status or a connect failure is
        /// only logged.
        /// </summary>
        private void OnAuthenticateSucceed(AuthenticationData authenticationData)
        {
            MonoSingleton<NetworkManager>.Instance.Connect(
                App.Endpoints.Authentication.ToString(),
                App.UserData.GuestAuthenticationData, authenticationData,
                succeed =>
                {
                    LogService.Log(this, LogType.Authentication,
                        "Connect native platform status: {0}", succeed.Status);
                    if (succeed.Status == ConnectResponse.ConnectStatus.STATUS_OK ||
                        succeed.Status == ConnectResponse.ConnectStatus.STATUS_OK_SAVED)
                    {
                        App.UserData.AuthenticationData = authenticationData;
                    }
                    else if (succeed.Status == ConnectResponse.ConnectStatus.STATUS_ALERT)
                    {
                        const string connectNativeAlertPopupName = "ConnectNativeAlertPopup";
                        var connectNativePopupData = new Popup.ConnectNative.ConnectNativeData();
                        ViewManager.AddViewToCurrent(connectNativeAlertPopupName, connectNativePopupData);
                    }
                },
                failed => { LogService.Warning(this, LogType.Authentication,
                    "Connect native platform failed: {0}", failed); });
            
            
            // Runs right after Connect is called, not inside its callbacks, so the button is
            // clickable again while the connect request may still be pending.
            View.EnableSocialbutton();
        }

        /// <summary>
        /// Drops any stored authentication data and re-enables the social button so the user can
        /// try again.
        /// </summary>
        private void OnAuthenticateFailed(string failed)
        {
            LogService.Warning(this, LogType.Authentication, "Authentication failed: {0}", failed);
            App.UserData.AuthenticationData = null;
            View.EnableSocialbutton();
        }
    }
}
