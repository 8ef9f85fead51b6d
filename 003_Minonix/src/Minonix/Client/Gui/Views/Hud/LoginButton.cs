/*
 * A social button offered only when the account is not yet linked and social login is allowed.
 * Logout shows it, login success hides it, and clicks pass on its type.
 */
using Minonix.Client.Core;

namespace Minonix.Client.Gui.Views.Hud
{
    public class LoginButton : AbstractSocialButton
    {
        protected void Awake()
        {
            base.OnClick += SocialLoginBtnOnClick;
            // With linked false and login allowed the slot is shown; once linked, it is hidden
            // whatever the other flag says.
            transform.parent.gameObject.SetActive(!App.Instance.UserData.SocialLinked && App.Instance.UserInfo.IsCanLoginToSocial);
        }

        private void SocialLoginBtnOnClick()
        {
            if (OnClickSocialButton != null)
                OnClickSocialButton(SocialNetworkButtonType);
        }

        public override void OnLogout()
        {
            Show();
        }

        public override void OnLoginSuccess()
        {
            Hide();
        }
    }
}
