/*
 * Displays the settings screen: sound and music toggles, a language picker, a promo-code popup, an
 * external group link, a social sign-in button and a build info line. User actions become Signal
 * dispatches that SettingsScreenMediator handles, while the view itself only changes UI state. The
 * social button and the language button each unsubscribe their click handler when clicked and
 * re-subscribe when their flow ends, so further clicks are ignored in between. Awake wires the
 * handlers and OnDestroy removes them. OnLoad and OnUnload show and hide the shared window and set
 * up the language control.
 */
using System;
using Minonix.Client.Authorization;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Hud;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Network;
using Minonix.Client.Scene;
using Minonix.Client.Sounds;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using SmartLocalization.Editor;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Settings
{
    public class SettingsScreenView : ScreenBase
    {
        private const int GameCenterIconSpriteId = 8;
        private const int GoogleIconSpriteId = 18;

        [Inject, UsedImplicitly]
        public ISettings Settings { get; private set; }

        [Inject, UsedImplicitly]
        public IApp App { get; set; }

        [Inject, UsedImplicitly]
        public IViewManager ViewManager { get; private set; }

        [SerializeField, UsedImplicitly]
        private UnityEngine.UI.Text _deviceIdText;
        [SerializeField, UsedImplicitly]
        private tk2dUIItem _backToMenuButton;
        [SerializeField, UsedImplicitly]
        private tk2dUIItem _changeLangButton;
        [SerializeField, UsedImplicitly]
        private LocalizedText _changeLangText;
        [SerializeField, UsedImplicitly]
        private SelectLanguageView _selectLanguageView;
        [SerializeField, UsedImplicitly]
        private tk2dUIToggleButton _soundsToggleButton;
        [SerializeField, UsedImplicitly]
        private tk2dUIToggleButton _musicToggleButton;
        [SerializeField, UsedImplicitly]
        private tk2dUIItem _openEnterPromoCodeButton;
        [SerializeField, UsedImplicitly]
        private tk2dUIItem _linkDeviceButton;
        [SerializeField, UsedImplicitly]
        private tk2dUIItem _socialButton;
        [SerializeField, UsedImplicitly]
        private SocialNetworkButton _socialNetworkButton;
        [SerializeField, UsedImplicitly]
        private tk2dSprite _socialNetworkIcon;
        [SerializeField, UsedImplicitly]
        private LocalizedText _socialButtonText;
        [SerializeField, UsedImplicitly]
        private tk2dUIItem _fbGroupButton;
        [SerializeField, UsedImplicitly]
        private GameObject _tabsButtons;

        /// <summary>
        /// Whether the social button currently acts as sign-out. It is reset to false in Awake and
        /// on sign-out, and is refreshed from Social only on Android builds.
        /// </summary>
        private bool _isSignedIn;
        private readonly Signal<bool> _soundSwitchSignal = new Signal<bool>();
        private readonly Signal<bool> _musicSwitchSignal = new Signal<bool>();
        private readonly Signal _socialConnectSignal = new Signal();
        private readonly Signal _signOutSignal = new Signal();

        /// <summary>
        /// Raised by BackToMenuButtonClickHandler; the mediator answers it by loading the First
        /// scene.
        /// </summary>
        internal Signal BackToMenuButtonClickSignal = new Signal();

        public Signal<bool> SoundSwitchSignal
        {
            get { return _soundSwitchSignal; }
        }

        public Signal<bool> MusicSwitchSignal
        {
            get { return _musicSwitchSignal; }
        }

        public Signal SocialConnectSignal
        {
            get { return _socialConnectSignal; }
        }

        public Signal SignOutSignal
        {
            get { return _signOutSignal; }
        }

        public override string GetTitle()
        {
            return "SETTINGS";
        }

        public override void OnLoad(Action onComplete = null)
        {
            base.OnLoad(onComplete);
            WindowView.Instance.TitleKey = "window_settings_title";
            WindowView.Instance.Show(true);
            // socketType and platform stay empty, so their slots in the format come out blank. For
            // example, version name 1.0 with code 5 gives text starting "v1.0 (5) |  Server: ".
            var socketType = string.Empty;

            var platform = string.Empty;

            // Strips a fixed domain suffix, so only the leading part of the frontend host is
            // shown.
            var server = App.Endpoints.Frontend.Host.Replace(".servers.example", string.Empty);
            var text = string.Format("v{0} ({1}) {2}| {3} Server: {4} | Character Id: {5} | DeviceModel: {6}",
                App.BuildInfo.BundleVersionName, App.BuildInfo.BundleVersionCode, socketType,
                platform, server, App.UserData.CharacterId, SystemInfo.deviceModel);
            _deviceIdText.text = text;

            InitializeChangeLangViewControl();
        }

        public override void OnUnload(Action onComplete = null)
        {
            base.OnUnload(onComplete);
            WindowView.Instance.Hide();
            DeinitializeChangeLangView();
        }

        /// <summary>
        /// Called from Awake and by the mediator when an authentication attempt ends. It
        /// re-subscribes the click handler that SocialButtonClickHandler removed, re-reads the
        /// sign-in state on Android, and picks the SignOutBtn or SignInBtn text key to match. On
        /// other platforms the flag keeps its last value, and Awake hides the button there.
        /// </summary>
        public void EnableSocialbutton()
        {
            _socialButton.OnClick += SocialButtonClickHandler;

            if (App.BuildInfo.Platform == Com.Client.Common.Build.PlatformType.Android)
            {
                _isSignedIn = Social.localUser.authenticated;
            }
            
            _socialButtonText.UpdateValue(_isSignedIn ? "SignOutBtn" : "SignInBtn");
        }

        protected override void Awake()
        {
            base.Awake();

            // The back-to-menu and link-device buttons are hidden. The toggles take their state
            // from the audio manager before their OnToggle handlers are attached, so the initial
            // IsOn assignment cannot reach the mediator through the signals.
            _backToMenuButton.gameObject.SetActive(false);
            _soundsToggleButton.IsOn = SoundController.AudioManager.SfxState;
            _musicToggleButton.IsOn = SoundController.AudioManager.MusicState;
            _soundsToggleButton.OnToggle += SoundsToggleButtonHandler;
            _musicToggleButton.OnToggle += MusicToggleButtonHandler;
            _openEnterPromoCodeButton.OnClick += OpenEnterPromoCodeButtonOnClick;
            _linkDeviceButton.gameObject.SetActive(false);
            _isSignedIn = false;
            if (App.BuildInfo.Platform != Com.Client.Common.Build.PlatformType.Android)
            {
                _socialButton.gameObject.SetActive(false);
            }

            // The icon follows the running device, while the button's visibility above follows the
            // build's platform setting.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _socialNetworkIcon.SetSprite(GameCenterIconSpriteId);
            } else if (Application.platform == RuntimePlatform.Android)
            {
                _socialNetworkIcon.SetSprite(GoogleIconSpriteId);
            }

            // _isSignedIn was just set to false, so outside Android the label starts on SignInBtn.
            EnableSocialbutton();

            _fbGroupButton.OnClick += FbGroupButtonOnClick;
        }

        protected override void OnDestroy()
        {
            _soundsToggleButton.OnToggle -= SoundsToggleButtonHandler;
            _musicToggleButton.OnToggle -= MusicToggleButtonHandler;
            _openEnterPromoCodeButton.OnClick -= OpenEnterPromoCodeButtonOnClick;
            _socialButton.OnClick -= SocialButtonClickHandler;
            _fbGroupButton.OnClick -= FbGroupButtonOnClick;

            base.OnDestroy();
        }

        private void OpenEnterPromoCodeButtonOnClick()
        {
            ViewManager.AddView(
                "EnterPromoCodePopup",
                new Popup.EnterPromoCodePopup.EnterPromoCodeVo());
        }

        private void FbGroupButtonOnClick()
        {
            Application.OpenURL("https://www.facebook.com/example.game/");
        }

        /// <summary>
        /// Unsubscribes first, so repeated taps do nothing until EnableSocialbutton runs again.
        /// When signed in, it clears the flag and asks for sign-out; otherwise it requests a
        /// connect.
        /// </summary>
        private void SocialButtonClickHandler()
        {
            _socialButton.OnClick -= SocialButtonClickHandler;
            
            if (_isSignedIn)
            {
                _isSignedIn = false;
                _signOutSignal.Dispatch();
            }
            else
            {
                _socialConnectSignal.Dispatch();
            }
        }

        /// <summary>
        /// Forwards the toggle's new IsOn value, which the mediator writes to MusicState.
        /// </summary>
        private void MusicToggleButtonHandler(tk2dUIToggleButton toggleButton)
        {
            _musicSwitchSignal.Dispatch(toggleButton.IsOn);
        }

        private void SoundsToggleButtonHandler(tk2dUIToggleButton toggleButton)
        {
            _soundSwitchSignal.Dispatch(toggleButton.IsOn);
        }

        /// <summary>
        /// The label key is built from the current language; for example, a current language of en
        /// gives LanguageBtn_en. It runs again after the picker closes, so the label follows a new
        /// choice.
        /// </summary>
        private void InitializeChangeLangViewControl()
        {
            _changeLangText.UpdateValue("LanguageBtn_" + App.Settings.CurrentLanguage);
            _changeLangButton.OnClick += OpenChangeLangView;
        }

        /// <summary>
        /// Restores the tab buttons in case the screen unloads while the language picker is open
        /// and they are still hidden.
        /// </summary>
        private void DeinitializeChangeLangView()
        {
            _tabsButtons.SetActive(true);
            _changeLangButton.OnClick -= OpenChangeLangView;
        }

        /// <summary>
        /// Tabs stay hidden while the picker is open. OnHideSelectLanguageViewHandler brings them
        /// back and re-subscribes this method once the picker reports it has hidden.
        /// </summary>
        private void OpenChangeLangView()
        {
            _changeLangButton.OnClick -= OpenChangeLangView;
            _tabsButtons.SetActive(false);
            _selectLanguageView.Show();
            _selectLanguageView.OnHideAction += OnHideSelectLanguageViewHandler;
        }

        private void OnHideSelectLanguageViewHandler()
        {
            _selectLanguageView.OnHideAction -= OnHideSelectLanguageViewHandler;
            _tabsButtons.SetActive(true);
            InitializeChangeLangViewControl();
        }

        /// <summary>
        /// Only forwards the click as BackToMenuButtonClickSignal; Awake hides the back button
        /// itself.
        /// </summary>
        [UsedImplicitly]
        private void BackToMenuButtonClickHandler()
        {
            BackToMenuButtonClickSignal.Dispatch();
        }
    }
}
