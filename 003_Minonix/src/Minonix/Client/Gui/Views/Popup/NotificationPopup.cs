/*
 * Fills the title and info text fields from a NotificationPopupVO after base initialization. With
 * any other value object, it logs an error and leaves both fields as they were.
 */
using Assets.Scripts.Gui.Views.ViewManager.PopupVO;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup
{
    public class NotificationPopup : BasePopup
    {
        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private Text _infoText;

        public override void Initialize()
        {
            base.Initialize();

            var vo = ValueObject as NotificationPopupVO;
            if (vo == null)
            {
                Debug.LogError("Wrong ViewVO");
                return;
            }

            _titleText.text = vo.Title;
            _infoText.text = vo.Info;
        }
    }
}
