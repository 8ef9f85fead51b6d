/*
 * A popup with accept and reject buttons that passes the player's choice to the OnClose callback
 * of its TryKickVO value object, then closes. Handlers are attached on enable and removed on
 * disable, so reopening the popup never attaches them twice.
 */
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Views.Popup;
using UnityEngine;
namespace Minonix.Client.Common.Popups
{
    public class TryKickPopupWindow : BasePopup
    {
        [SerializeField]
        private tk2dUIItem _kickAcceptedButton;
        [SerializeField]
        private tk2dUIItem _kickRejectedButton;

        protected override void OnEnable()
        {
            base.OnEnable();
            _kickAcceptedButton.OnClick += KickAcceptedButtonClickHandler;
            _kickRejectedButton.OnClick += KickRejectedButtonClickHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _kickAcceptedButton.OnClick -= KickAcceptedButtonClickHandler;
            _kickRejectedButton.OnClick -= KickRejectedButtonClickHandler;
        }

        /// <summary>
        /// ValueObject must be a TryKickVO with OnClose set; the callback runs before Close.
        /// </summary>
        void KickAcceptedButtonClickHandler()
        {
            (ValueObject as Gui.Views.Popup.PopupVO.TryKickVO).OnClose(true);
            Close();
        }

        void KickRejectedButtonClickHandler()
        {
            (ValueObject as Gui.Views.Popup.PopupVO.TryKickVO).OnClose(false);
            Close();
        }
    }
}
