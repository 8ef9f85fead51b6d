/*
 * Popup that asks for a comment after a low rating. It reads the rating from BadRatingPopupVo in
 * Initialize and enables send only while the field has text. It reports through
 * CommentReceivedSignal as (confirmed, rating, comment). Pressing send reports with confirmed
 * true, and closing without a confirmed send reports with confirmed false, so the rating is
 * delivered either way.
 */
using Minonix.Client.Gui.Core.tk2d;
using Minonix.Client.Gui.Services;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup {
    public class BadRatingPopupView : BasePopup
    {
        [SerializeField]
        private DisableableButton _sendButton;
        [SerializeField]
        private InputField _inputField;
        [SerializeField]
        private Canvas _inputFieldCanvas;

        internal Signal<bool, int, string> CommentReceivedSignal = new Signal<bool, int, string>();

        private const int CharacterLimit = 1000;

        private int _rating;
        /// <summary>
        /// Set when send is pressed; this stops Close from reporting the same comment again as
        /// unconfirmed.
        /// </summary>
        private bool _confirmed;

        protected override void Awake()
        {
            base.Awake();
            // Caps comments at 1000 characters.
            _inputField.characterLimit = CharacterLimit;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _confirmed = false;

            _sendButton.SetEnabled(false);
            _inputField.text = string.Empty;
            _sendButton.UiItem.OnClick += SendButtonClickHandler;
            _inputField.onValueChanged.AddListener(InputFieldChangedHandler);

            // When a tk2d camera exists, the input field's canvas renders through its screen
            // camera; otherwise the canvas keeps its current camera.
            if (tk2dCamera.Instance != null)
            {
                _inputFieldCanvas.worldCamera = tk2dCamera.Instance.ScreenCamera;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _inputField.text = string.Empty;
            _sendButton.UiItem.OnClick -= SendButtonClickHandler;
            _inputFieldCanvas.worldCamera = null;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            _sendButton.UiItem.OnClick -= SendButtonClickHandler;
            _inputFieldCanvas.worldCamera = null;
        }

        public override void Initialize()
        {
            base.Initialize();
            // ValueObject must be a BadRatingPopupVo; any other type throws InvalidCastException
            // here.
            _rating = ((BadRatingPopupVo) ValueObject).Rating;
        }

        public override void Close()
        {
            if (!_confirmed)
            {
                CommentReceivedSignal.Dispatch(false, _rating, _inputField.text);
            }
            base.Close();
        }

        private void InputFieldChangedHandler(string text)
        {
            _sendButton.SetEnabled(text.Length > 0);
        }

        private void SendButtonClickHandler()
        {
            // Debug mode closes without a confirmed send, so Close reports the comment as
            // unconfirmed.
            if (ValueObject.IsDebug)
            {
                Close();
            }
            else
            {
                _confirmed = true;
                _sendButton.SetEnabled(false);
                CommentReceivedSignal.Dispatch(true, _rating, _inputField.text);
            }
        }

        public void SetSendButtonEnabled(bool isEnabled)
        {
            _sendButton.SetEnabled(isEnabled);
        }
    }
}
