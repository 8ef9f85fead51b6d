/*
 * Error popup with a single button: clicking it closes the popup and, after the hide completes,
 * runs the retry action from its UiLoadingErrorVO. The click handler unsubscribes itself first, so
 * repeated clicks cannot queue more closes.
 */
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.UiLoadingError
{
    public class UiLoadingErrorPopup : BasePopup
    {
        [UnityEngine.SerializeField]
        private tk2dUIItem _btnItem;

        protected override void OnEnable()
        {
            base.OnEnable();

            _btnItem.OnClick += BtnItemOnClick;
        }

        /// <summary>
        /// Runs once per close because it removes itself. ValueObject must be a UiLoadingErrorVO.
        /// </summary>
        private void OnHideView(AbstractView view)
        {
            OnHideViewComplete -= OnHideView;

            var data = (UiLoadingErrorVO) ValueObject;

            if (data.OnRetryAction != null)
            {
                data.OnRetryAction();
            }
        }

        private void BtnItemOnClick()
        {
            _btnItem.OnClick -= BtnItemOnClick;
            OnHideViewComplete += OnHideView;
            Close();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _btnItem.OnClick -= BtnItemOnClick;
        }
    }
}
