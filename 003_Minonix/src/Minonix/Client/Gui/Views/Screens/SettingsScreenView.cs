using System;
using Minonix.Client.Gui.Services;
using UnityEngine;
using strange.extensions.signal.impl;
#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;

#endif
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Common;
using Assets.Scripts.Gui.Views.ViewManager.PopupVO;
using Minonix.Client.Gui.Views.New;
using Game = Minonix.Client.Common.Constants.Game;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens
{
	public class SettingsScreenView : ScreenBase
    {
        private const int GameCenterIconSpriteId = 8;
        private const int GoogleIconSpriteId = 18;

        [SerializeField]
        private Text _deviceIdText;
        [SerializeField]
        private tk2dUIItem _backToMenuButton;
        [SerializeField]
        private tk2dUIItem _changeLangButton;
        [SerializeField]
        private Text _changeLangText;
        [SerializeField]
        private tk2dUIToggleButton _soundsToggleButton;
        [SerializeField]
        private tk2dUIToggleButton _musicToggleButton;
        [SerializeField]
        private tk2dUIItem _linkDeviceButton;
        [SerializeField]
        private tk2dUIItem _socialButton;
        [SerializeField]
        private tk2dSprite _socialNetworkIcon;
        [SerializeField]
        private Text _socialButtonText;
        [SerializeField]
        private tk2dUIItem _fbGroupButton;

        private bool _isSignedIn;

        internal Signal BackToMenuButtonClickSignal = new Signal();

        protected override void Awake()
		{
            base.Awake();
            
            _backToMenuButton.gameObject.SetActive(false);

            _soundsToggleButton.IsOn = AudioManager.Instance.SfxState;
            _musicToggleButton.IsOn = AudioManager.Instance.MusicState;
            _soundsToggleButton.OnToggle += SoundsToggleButtonHandler;
            _musicToggleButton.OnToggle += MusicToggleButtonHandler;
            
            if (App.Settings.Game.Value.EnabledPlatforms.Count <= 1)
            {
                _linkDeviceButton.gameObject.SetActive(false);
            }
            if (_linkDeviceButton != null) _linkDeviceButton.OnClick += LinkDeviceButtonClickHandler;
            _isSignedIn = Social.localUser.authenticated;
            Debug.Log("_isSignedIn: " + _isSignedIn);

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _socialNetworkIcon.SetSprite(GameCenterIconSpriteId);

            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                _socialNetworkIcon.SetSprite(GoogleIconSpriteId);
            }
            _socialButtonText.text = _isSignedIn ? "Sign Out" : "Sign In";
            _socialButton.OnClick += SocialButtonClickHandler;
            _fbGroupButton.OnClick += FbGroupButtonOnClick;
        }

        private void FbGroupButtonOnClick()
        {
            Application.OpenURL("https://www.social.example/game-community/");
        }

        private void SocialButtonClickHandler()
        {
            if (_isSignedIn)
            {
                ((PlayGamesPlatform) Social.Active).SignOut();
                _socialButtonText.text = "Sign In";
                _isSignedIn = false;
            }
            else
            {
                PlayerPrefs.SetInt("AllowNotSilentAuth", 1);
                PlayerPrefs.Save();
                
                SceneManager.LoadScene("Auth");
            }
        }

        protected override void OnDestroy()
        {
            _soundsToggleButton.OnToggle -= SoundsToggleButtonHandler;
            _musicToggleButton.OnToggle -= MusicToggleButtonHandler;
            if (_linkDeviceButton != null) _linkDeviceButton.OnClick -= LinkDeviceButtonClickHandler;
            _socialButton.OnClick -= SocialButtonClickHandler;
            _fbGroupButton.OnClick -= FbGroupButtonOnClick;

            base.OnDestroy();
        }

        private void MusicToggleButtonHandler(tk2dUIToggleButton obj)
        {
            AudioManager.Instance.MusicState = obj.IsOn;
        }

        private void SoundsToggleButtonHandler(tk2dUIToggleButton obj)
        {
            AudioManager.Instance.SfxState = obj.IsOn;
        }

        private void LinkDeviceButtonClickHandler()
        {
            if (Social.localUser.authenticated)
            {
                Popups.LinkDeviceHomePopup.Show();
            }
            else
            {
                Popups.LinkDeviceSignInPopup.Show();
            }
        }
        public override string GetTitle()
        {
            return "SETTINGS";
        }

        public override void OnLoad(Action onComplete = null)
        {
            base.OnLoad(onComplete);

            WindowView.Instance.TitleKey = "window_settings_title";
            WindowView.Instance.Show();
            
            var mbBranch = string.Empty;
            var playfabBranch = string.Empty;

            var build = App.BuildInfo != null ? App.BuildInfo.Build : string.Empty;
            var deviceId = string.Format("v{0} ({1}) {2}| {3}Player ID: {4} | DeviceModel: {5}",
                Application.version, build, mbBranch, playfabBranch, App.AuthInfo.Id, SystemInfo.deviceModel);

            _deviceIdText.text = deviceId;
        }

        public override void OnUnload(Action onComplete = null)
        {
            base.OnUnload(onComplete);
            
            WindowView.Instance.Hide();
        }

        private void BackToMenuButtonClickHandler()
        {
            BackToMenuButtonClickSignal.Dispatch();
        }
    }
}
