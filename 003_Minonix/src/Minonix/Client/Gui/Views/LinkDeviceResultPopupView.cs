/*
 * Shows the outcome of a device-link attempt. Show picks a header and message from the nullable
 * result, where null means timeout. Caller-supplied strings override the defaults in every case.
 * Show writes the header and message into placeholder tags in the text component and then calls
 * Initialize. OnEnable reads the stored result to decide whether the back and close buttons
 * appear, and it hooks the OK button; OnDisable restores both buttons and unhooks it. OK reloads
 * the Auth scene after a success and otherwise closes; back runs the caller's action if one was
 * given.
 */
using System;
using Minonix.Common.Types;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views
{
    internal class LinkDeviceResultPopupView : BaseLinkDevicePopup
    {
        /// <summary>
        /// Placeholders that must be present in the text component's authored text; Show replaces
        /// every occurrence of each one.
        /// </summary>
        private const string _headerTag = "[HEADER]";
        private const string _msgTag = "[MESSAGE]";

        [SerializeField]
        private tk2dUIItem _okButton;
        [SerializeField]
        private Text _text;
        /// <summary>
        /// Null stands for a timeout. The value is kept so that OnEnable and the OK handler can
        /// read it after Show.
        /// </summary>
        private BindDeviceResultType? _result;
        private Action _onBackAction;

        public void Show(BindDeviceResultType? result, Action onBackAction = null, string customHeader = null, string customMessage = null)
        {
            _result = result;
            _onBackAction = onBackAction;

            string header = null;
            string msg = null;
            if (result.HasValue)
            {
                switch (result.Value)
                {
                    case BindDeviceResultType.Success:
                        header = customHeader ?? "Linking successfull!";
                        msg = customMessage ?? "You have successfully linked a new device to your account.";
                        break;
                    case BindDeviceResultType.WrongCode:
                        header = customHeader ?? "Invalid link code";
                        msg = customMessage
                        ?? "The code you entered is wrong, or it has expired. Carefully make sure you enter the code exactly as it shown on the other device." +
                                         "\n\nPlease tap the back arrow to try again." +
                                         "\n\nNote: A code can be used only once and it will expire in 1m. You can always get a new code by exiting and entering the Link screen again.";
                        break;
                    case BindDeviceResultType.AccountNotFound:
                    case BindDeviceResultType.ServerError:
                    case BindDeviceResultType.DeviceAlreadyInUse:
                    // AccountNotFound, ServerError, DeviceAlreadyInUse and any other value land
                    // here. Without a custom message, the enum name itself (for example
                    // "ServerError") becomes the message.
                    default:
                        header = customHeader ?? "Error";
                        msg = customMessage ?? result.Value.ToString();
                        break;
                }
            }
            else
            {
                Debug.LogError("Link Device result: null (timeout)");
                header = customHeader ?? "Error";
                msg = customMessage ?? "Timeout.";
            }

            // The replacement works on the text as it currently stands, so the tags must still be
            // in it for the header and message to appear.
            var sb = new System.Text.StringBuilder(_text.text);
            sb.Replace(_headerTag, header);
            sb.Replace(_msgTag, msg);
            _text.text = sb.ToString();

            Initialize();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Back and close are shown only for WrongCode and DeviceAlreadyInUse, where retrying
            // makes sense. A null (timeout) result hides both.
            var showCloseButton = _result.HasValue && (_result.Value == BindDeviceResultType.WrongCode || _result.Value == BindDeviceResultType.DeviceAlreadyInUse);
            var showBackButton = _result.HasValue && (_result.Value == BindDeviceResultType.WrongCode || _result.Value == BindDeviceResultType.DeviceAlreadyInUse);
            _backButton.gameObject.SetActive(showBackButton);
            _closeButton.gameObject.SetActive(showCloseButton);

            // Subscribed on enable and removed on disable, so the handler is attached exactly once
            // while the popup is active.
            _okButton.OnClick += OkButtonClickHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Puts both buttons back to active so the visibility chosen for this result does not
            // carry over after the popup is disabled.
            _backButton.gameObject.SetActive(true);
            _closeButton.gameObject.SetActive(true);

            _okButton.OnClick -= OkButtonClickHandler;
        }

        protected override void OnBack()
        {
            base.OnBack();

            // base.OnBack runs first in either case; a supplied callback then replaces the default
            // close.
            if (_onBackAction != null)
            _onBackAction();
            else
            Close();
        }

        private void OkButtonClickHandler()
        {
            // Only a successful link reloads the Auth scene; every other result, including a
            // timeout, just closes.
            if (_result.HasValue && _result.Value == BindDeviceResultType.Success)
            {
                SceneManager.LoadScene("Auth");
            }
            else
            {
                Close();
            }
        }
    }
}
