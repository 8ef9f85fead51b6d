/*
 * Popup shown after a rejected connection. Retry reloads the scene at build index 0 and quit exits
 * the application. With a debug value object, either button only closes the popup. On enable it
 * moves its whole hierarchy to the layer carried by a ByePopupVo.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Minonix.Client.Gui.Views.Popup
{
    public class ConnectionRejectedPopup : BasePopup
    {
        [SerializeField]
        private tk2dUIItem _retryButton;

        [SerializeField]
        private tk2dUIItem _quitGameButton;

        protected override void OnEnable()
        {
            base.OnEnable();
            _quitGameButton.OnClick += QuitGameButtonClickHandler;
            _retryButton.OnClick += RetryButtonClickHandler;

            // Any other value object type, or none, leaves the layer unchanged.
            var vo = ValueObject as ByePopupVo;
            if (vo != null)
            {
                gameObject.SetLayerRecursively(vo.Layer);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _quitGameButton.OnClick -= QuitGameButtonClickHandler;
            _retryButton.OnClick -= RetryButtonClickHandler;
        }

        private void QuitGameButtonClickHandler()
        {
            // Quit removes its own handler, so later clicks do nothing, while retry stays hooked.
            _quitGameButton.OnClick -= QuitGameButtonClickHandler;
            if (ValueObject != null && ValueObject.IsDebug)
            {
                Close();
            }
            else
            {
                Application.Quit();
            }
        }

        private void RetryButtonClickHandler()
        {
            if (ValueObject != null && ValueObject.IsDebug)
            {
                Close();
                return;
            }
            SceneManager.LoadScene(0);
        }
    }
}
