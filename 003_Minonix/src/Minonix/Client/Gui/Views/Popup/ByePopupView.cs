/*
 * Shows the disconnect popup for a server goodbye reason and offers a retry. Initialize reads a
 * ByePopupVo, moves the popup to its layer, and maps the reason to header and message localization
 * keys. Reasons without keys get plain fallback text. Retry closes the popup and raises
 * RetryButtonClicked, except in debug mode, where it only closes.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using SmartLocalization.Editor;

namespace Minonix.Client.Gui.Views.Popup
{
    public class ByePopupView : BasePopup
    {
        [UnityEngine.Space]
        [UnityEngine.SerializeField, UsedImplicitly] private LocalizedText _headerText;
        [UnityEngine.SerializeField, UsedImplicitly] private LocalizedText _messageText;
        [UnityEngine.SerializeField, UsedImplicitly] private tk2dUIItem _retryButton;

        public override void Initialize()
        {
            base.Initialize();

            var vo = ValueObject as ByePopupVo;

            // Any value object that is not a ByePopupVo is logged and the popup is left
            // unconfigured.
            if (vo == null)
            {
                LogService.Error(this, LogType.Data, "Invalid ValueObject");
                return;
            }

            // Applies the layer to every child object, not just the root.
            gameObject.SetLayerRecursively(vo.Layer);

            // With no reason the prefab's texts are left as they are.
            if (vo.Reason == null)
            {
                return;
            }

            var headerLocalizationKey = GetHeaderLocalizationKey(vo.Reason.Value);

            if (headerLocalizationKey != null)
            {
                _headerText.enabled = true;
                _headerText.UpdateValue(headerLocalizationKey);
            }
            else
            {
                // When there is no key, the localized component is disabled and the fallback text
                // is written straight to its text object.
                _headerText.enabled = false;
                _headerText.TextObject.text = "Error";
            }

            var messageLocalizationKey = GetMessageLocalizationKey(vo.Reason.Value);

            if (messageLocalizationKey != null)
            {
                _messageText.enabled = true;
                _messageText.UpdateValue(messageLocalizationKey);
            }
            else
            {
                // Shows the raw enum name, for example "Reason: Idle".
                _messageText.enabled = false;
                _messageText.TextObject.text = string.Format("Reason: {0}", vo.Reason);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _retryButton.OnClick += RetryButtonClickHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _retryButton.OnClick -= RetryButtonClickHandler;
        }

        public event Action<ByePopupView> RetryButtonClicked;

        private string GetHeaderLocalizationKey(Bye.ByeReason reason)
        {
            switch (reason)
            {
                case Bye.ByeReason.ServerIsClosed:
                    return "ServerMaintenancePopup_Title";
                case Bye.ByeReason.NewSessionOpened:
                    return "ByePopup_NewSessionOpened_Header";
                case Bye.ByeReason.Idle:
                // Idle and Logout have no localized text and fall back to plain text. Any reason
                // not listed throws.
                case Bye.ByeReason.Logout:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException("reason", reason, null);
            }
        }

        private string GetMessageLocalizationKey(Bye.ByeReason reason)
        {
            switch (reason)
            {
                case Bye.ByeReason.ServerIsClosed:
                    return "ServerMaintenancePopup_Text";
                case Bye.ByeReason.NewSessionOpened:
                    return "ByePopup_NewSessionOpened_Message";
                case Bye.ByeReason.Idle:
                // Same mapping as the header. Both methods must be extended together when a reason
                // is added.
                case Bye.ByeReason.Logout:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException("reason", reason, null);
            }
        }
        
        private void RetryButtonClickHandler()
        {
            if (ValueObject.IsDebug)
            {
                Close();
                return;
            }

            // The popup closes before subscribers are told, so a handler that opens a new view
            // does so after this one has gone.
            Close();

            if (RetryButtonClicked != null)
            {
                RetryButtonClicked(this);
            }
        }
    }
}
