/*
 * A social button that is always shown: its login and logout hooks do nothing, and it passes on
 * clicks with its type while subscribed between Awake and OnDestroy.
 */
using Minonix.Client.Core;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Hud
{
    public class MailBoxButton : AbstractSocialButton
    {
        public override void OnLoginSuccess()
        {
        }

        public override void OnLogout()
        {
        }

        [UsedImplicitly]
        private void Awake()
        {
            base.OnClick += SocialLoginBtnOnClick;
            transform.parent.gameObject.SetActive(true);
        }
        
        [UsedImplicitly]
        private void OnDestroy()
        {
            // Unsubscribes the handler added in Awake.
            base.OnClick -= SocialLoginBtnOnClick;
        }
        
        private void SocialLoginBtnOnClick()
        {
            if (OnClickSocialButton != null)
                OnClickSocialButton(SocialNetworkButtonType);
        }
    }
}
