/*
 * Runs the promo-code entry popup, with its data in EnterPromoCodeVo. Each edit to the input is
 * passed on through OnInputChangeSignal. A confirm click detaches the input and click handlers,
 * disables the button, shows the loading indicator and sends the entered text through
 * OnConfirmPromoCodeSignal. Outside code then calls OnSuccess, which shows the check mark and
 * success text, or OnFail, which shows the cross and reason text. OnFail also reattaches the
 * handlers so the user can try again.
 */
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using Minonix.Client.Core;
using Minonix.Client.Gui.Core;
using Minonix.Client.Gui.Core.tk2d;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Sounds;

namespace Minonix.Client.Gui.Views.Popup.EnterPromoCodePopup
{
    public class EnterPromoCodePopup : HeroesPopup<EnterPromoCodeVo>
    {
        [SerializeField] private HeroesInputField _inputField;
        [SerializeField] private DisableableButton _confirmButton;
        [SerializeField] private Text _descriptionText;
        [SerializeField] private LocalizedText _onEnteredCodeText;
        [SerializeField] private GameObject _loadingGameObject;
        [SerializeField] private GameObject _crossGameObject;
        [SerializeField] private GameObject _checkGameObject;

        /// <summary>
        /// Carries the input text at the moment confirm is clicked.
        /// </summary>
        public Signal<string> OnConfirmPromoCodeSignal = new Signal<string>();
        /// <summary>
        /// Carries the full input text after each change.
        /// </summary>
        public Signal<string> OnInputChangeSignal = new Signal<string>();

        public tk2dUIItem CloseButton
        {
            get { return _closeButton; }
        }

        public HeroesInputField InputField
        {
            get { return _inputField; }
        }

        internal DisableableButton ConfirmButton
        {
            get { return _confirmButton; }
        }

        protected override void Init()
        {
            SetDefaultViewState();
        }

        internal void SetDefaultViewState()
        {
            _descriptionText.gameObject.SetActive(true);
            _crossGameObject.gameObject.SetActive(false);
            _checkGameObject.SetActive(false);
            _onEnteredCodeText.gameObject.SetActive(false);
            _loadingGameObject.gameObject.SetActive(false);
            // The confirm button starts disabled, and no method in this class enables it.
            // ConfirmButton gives outside code access to it.
            _confirmButton.SetEnabled(false);
        }

        /// <summary>
        /// Unlike SetDefaultViewState, this leaves the check mark, loading indicator and confirm
        /// button as they are.
        /// </summary>
        internal void SetReadyViewState()
        {
            _descriptionText.gameObject.SetActive(true);
            _crossGameObject.gameObject.SetActive(false);
            _onEnteredCodeText.gameObject.SetActive(false);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _inputField.OnTextChange += OnTextChange;
            // Attached on every enable. ButtonOnClick detaches both handlers, OnFail reattaches
            // them, and OnDisable removes them.
            _confirmButton.UiItem.OnClick += ButtonOnClick;
        }

        private void OnTextChange(string s)
        {
            OnInputChangeSignal.Dispatch(s);
        }

        private void ButtonOnClick()
        {
            // With both handlers detached, no second submission or input event can happen while a
            // check is pending.
            _inputField.OnTextChange -= OnTextChange;
            _confirmButton.UiItem.OnClick -= ButtonOnClick;
            _confirmButton.SetEnabled(false);
            _descriptionText.gameObject.SetActive(false);
            _loadingGameObject.gameObject.SetActive(true);
            OnConfirmPromoCodeSignal.Dispatch(_inputField.Text);
        }

        internal void OnSuccess()
        {
            _checkGameObject.SetActive(true);
            _descriptionText.gameObject.SetActive(false);
            _loadingGameObject.gameObject.SetActive(false);
            _onEnteredCodeText.gameObject.SetActive(true);
            // The handlers stay detached after success, so further edits are no longer reported.
            _onEnteredCodeText.UpdateValue(LocalizedTextKey.EnterPromoCodeSuccess);
        }

        private void CloseAfterTimeout()
        {
            // The callback is optional; when set, it runs before the popup closes.
            if (Data.CallbackAction != null)
            {
                Data.CallbackAction();
            }
            Close();
        }

        internal void OnFail(string failReason)
        {
            // Resubscribing lets the user edit the code and submit again.
            _inputField.OnTextChange += OnTextChange;
            _confirmButton.UiItem.OnClick += ButtonOnClick;
            _crossGameObject.gameObject.SetActive(true);
            _onEnteredCodeText.gameObject.SetActive(true);
            // The localization key joins a prefix and the reason, so failReason "Expired" gives
            // "EnterPromoCodeFailExpired".
            _onEnteredCodeText.UpdateValue("EnterPromoCodeFail" + failReason);
            _loadingGameObject.gameObject.SetActive(false);
            _descriptionText.gameObject.SetActive(false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Resets the indicators so a reopened popup never shows a leftover loading state.
            _descriptionText.gameObject.SetActive(true);
            _loadingGameObject.gameObject.SetActive(false);
            _inputField.OnTextChange -= OnTextChange;
            _confirmButton.UiItem.OnClick -= ButtonOnClick;
        }
    }
}
