/*
 * A single connect/logout toggle button. OnEnable subscribes to the click and calls
 * InitializeState, which picks the label and the one dispatcher event to wait for, depending on
 * whether the account is linked. When that event arrives, its handler removes itself and calls
 * InitializeState again, so the button flips to the other state. A click opens the social login
 * popup when unlinked; otherwise it dispatches LOGOUT and goes back. OnDisable removes the click
 * handler and both dispatcher listeners.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.SocialNetwork.Data;
using JetBrains.Annotations;
using Scripts.Common;
using SmartLocalization.Editor;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Hud
{
    public class SocialNetworkButton : View
    {
        [SerializeField]
        private tk2dUIItem _socialLoginBtn;
        
        [SerializeField]
        private LocalizedText _btnText;
        
        [Inject]
        public INavigationService NavigationService { get; set; }

        [Inject]
        public IViewManager ViewManager { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        [Inject]
        public IApp App { get; set; }

        protected override void OnEnable()
        {
            base.OnEnable();

            _socialLoginBtn.OnClick += SocialLoginBtnOnClick;

            InitializeState();
        }
        
        private void OnDisable()
        {
            _socialLoginBtn.OnClick -= SocialLoginBtnOnClick;
            Dispatcher.RemoveListener(SocialEvent.LOGIN_SUCCESS, OnLoginSuccessHandler);
            Dispatcher.RemoveListener(SocialEvent.LOGOUT_SUCCESS, OnLogoutHandler);
        }
        
        private void InitializeState()
        {
            // With social login neither linked nor allowed, the object is switched off and no
            // listener is added.
            if (!App.UserInfo.IsCanLoginToSocial && !App.UserData.SocialLinked)
            {
                gameObject.SetActive(false);
                return;
            }

            if (!App.UserData.SocialLinked) // Еще не залогинен
            {
                _btnText.UpdateValue(LocalizedTextKey.ConnectBtn);
                // Only one of the two social events is listened for at a time, the one that would
                // change the current state.
                Dispatcher.AddListener(SocialEvent.LOGIN_SUCCESS, OnLoginSuccessHandler);
            }
            else
            {
                _btnText.UpdateValue(LocalizedTextKey.LogoutBtn);
                Dispatcher.AddListener(SocialEvent.LOGOUT_SUCCESS, OnLogoutHandler);
            }
        }
        
        private void OnLogoutHandler()
        {
            // Removed before InitializeState adds the listener for the opposite state.
            Dispatcher.RemoveListener(SocialEvent.LOGOUT_SUCCESS, OnLogoutHandler);
            InitializeState();
        }
        
        private void OnLoginSuccessHandler()
        {
            // Same pattern as the logout handler: drop this listener, then set up the linked
            // state.
            Dispatcher.RemoveListener(SocialEvent.LOGIN_SUCCESS, OnLoginSuccessHandler);
            InitializeState();
        }
        
        private void SocialLoginBtnOnClick()
        {
            if (!App.UserData.SocialLinked)
            {
                ViewManager.AddView("SocialLoginPopup", null);
            }
            else
            {
                // Only requests the logout; the label changes only when LOGOUT_SUCCESS comes back.
                Dispatcher.Dispatch(SocialEvent.LOGOUT);
                
                NavigationService.GoBack();
            }
        }
    }
}
