/*
 * Asks the user to sign in before linking. Show hides the back and close buttons, makes OK close
 * the popup, and fills a localized message, using the key when the lookup is empty. It then calls
 * Initialize.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views
{
    internal class LinkDeviceSignInPopupView : BaseLinkDevicePopup
    {
        private const string MsgKey = "linkDeviceSignInPopup_Android_msg";

        [SerializeField]
        private Text _message;
        [SerializeField]
        private tk2dUIItem _okButton;

        public void Show()
        {
            _backButton.gameObject.SetActive(false);
            _closeButton.gameObject.SetActive(false);
            _okButton.OnClick += Close;

            var message = LanguageManager.Instance.GetTextValue(MsgKey);
            _message.text = !string.IsNullOrEmpty(message) ? message : MsgKey;

            Initialize();
        }
    }
}
