/*
 * Connection-lost popup whose retry button, hooked only while the popup is enabled, invokes
 * RetryButtonClicked from its NoConnectionPopupVO. A click does nothing when the value object is
 * of another type or the callback is null. The popup does not close itself here.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.NoConnectionPopup
{
    public class NoConnectionPopup : BasePopup
    {
        [SerializeField]
        private tk2dUIItem _retryButton;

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

        private void RetryButtonClickHandler()
        {
            var vo = ValueObject as NoConnectionPopupVO;
            if (vo == null) return;

            if (vo.RetryButtonClicked != null)
                vo.RetryButtonClicked();
        }
    }
}
