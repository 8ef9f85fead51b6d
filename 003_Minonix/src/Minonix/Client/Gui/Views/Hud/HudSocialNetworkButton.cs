/*
 * A HUD view that owns a set of social buttons and turns their clicks into popups opened by name
 * through the injected view manager. It also passes the context dispatcher's login-success, logout
 * and login-error events on to every button, treating a login error like a logout. Awake
 * subscribes to the buttons and adds the three dispatcher listeners, reading the injected
 * Dispatcher right after base.Awake(). OnDestroy removes the same three listeners before the base
 * teardown.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.InviteFriends;
using Minonix.Client.Gui.Views.Popup.MailBox;
using SmartLocalization.Editor;
using Minonix.Client.SocialNetwork.Data;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Hud
{
    public class HudSocialNetworkButton: View
    {
        [SerializeField]
        private AbstractSocialButton[] _buttons;

        [Inject]
        public IViewManager ViewManager { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // Each button reports its click back here together with its own button type.
            foreach (AbstractSocialButton abstractSocialButton in _buttons)
                abstractSocialButton.OnClickSocialButton += OnClickSocialButton;

            Dispatcher.AddListener(SocialEvent.LOGIN_SUCCESS, OnLoginSuccessHandler);
            Dispatcher.AddListener(SocialEvent.LOGOUT_SUCCESS, OnLogoutHandler);
            // A failed login goes to the logout handler, so every button returns to its logged-out
            // state.
            Dispatcher.AddListener(SocialEvent.LOGIN_ERROR, OnLogoutHandler);
        }

        private void OnClickSocialButton(SocialNetworkButtonType socialNetworkButtonType)
        {
            // Login opens its popup with no data, while the invite and mail popups each get a new
            // empty view object; any other type does nothing.
            switch (socialNetworkButtonType)
            {
                case SocialNetworkButtonType.Login:
                    ViewManager.AddView("SocialLoginPopup", null);
                    break;
                case SocialNetworkButtonType.InviteFriends:
                    ViewManager.AddView("InviteFriendsPopup", new InviteFriendsVO());
                    break;
                case SocialNetworkButtonType.MailBox:
                    ViewManager.AddView("MailBoxPopup", new MailBoxPopupVo()); 
                    break;
                default:
                    break;
            }
        }

        protected override void OnDestroy()
        {
            Dispatcher.RemoveListener(SocialEvent.LOGIN_SUCCESS, OnLoginSuccessHandler);
            Dispatcher.RemoveListener(SocialEvent.LOGOUT_SUCCESS, OnLogoutHandler);
            Dispatcher.RemoveListener(SocialEvent.LOGIN_ERROR, OnLogoutHandler);

            base.OnDestroy();
        }

        /// <summary>
        /// Buttons decide for themselves whether to show or hide on logout.
        /// </summary>
        private void OnLogoutHandler()
        {
            foreach (AbstractSocialButton abstractSocialButton in _buttons)
                abstractSocialButton.OnLogout();
        }

        private void OnLoginSuccessHandler()
        {
            foreach (AbstractSocialButton abstractSocialButton in _buttons)
                abstractSocialButton.OnLoginSuccess();
        }
    }
}
