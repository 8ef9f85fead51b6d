/*
 * Shows a localized message looked up by key, falling back to the key itself when the lookup
 * returns null or empty. The OK button closes the popup and is hooked only while the popup is
 * enabled.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views
{
    internal class LinkDeviceSamePlatformPopupView : BaseLinkDevicePopup
    {
        private const string MsgKey = "linkDeviceSamePlatformPopup_Android_msg";

        [SerializeField]
        private tk2dUIItem _okButton;
        [SerializeField]
        private Text _messageText;

        public void Show()
        {
            var messsage = LanguageManager.Instance.GetTextValue(MsgKey);
            _messageText.text = !string.IsNullOrEmpty(messsage) ? messsage : MsgKey;
            Initialize();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _okButton.OnClick += CloseButtonClickHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _okButton.OnClick -= CloseButtonClickHandler;
        }

        protected override void OnBack()
        {
            base.OnBack();
            
            // After the base back handling, the flow returns to the choose-type popup.
            Popups.LinkDeviceChooseTypePopup.Show();
        }

        private void CloseButtonClickHandler()
        {
            Close();
        }
    }
}
