/*
 * A social button shown only while the account is socially linked. Awake sets its parent active
 * from the stored link flag; login success shows it, logout hides it, and clicks are passed on
 * with the button's type.
 */
using Minonix.Client.Core;
using Minonix.Client.SocialNetwork.Data;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Hud
{
    public class InviteFriendsButton : AbstractSocialButton
    {
        protected void Awake()
        {
            base.OnClick += SocialLoginBtnOnClick;
            // Toggles the parent object rather than this one, so the whole slot appears or
            // disappears.
            transform.parent.gameObject.SetActive(App.Instance.UserData.SocialLinked);
        }

        private void SocialLoginBtnOnClick()
        {
            if (OnClickSocialButton != null)
                OnClickSocialButton(SocialNetworkButtonType);
        }

        public override void OnLogout()
        {
            Hide();
        }

        public override void OnLoginSuccess()
        {
            Show();
        }
    }
}
