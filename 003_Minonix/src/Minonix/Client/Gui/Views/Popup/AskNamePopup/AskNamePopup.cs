/*
 * Name-entry popup; AskNameVo carries the popup data and an optional callback to run after a
 * successful save. Typing is relayed to the mediator through OnInputChangeSignal, and the mediator
 * drives the view states. Confirm dispatches OnConfirmNameSignal, shows a loading indicator and
 * unhooks the button. On success a check mark shows, and Update counts down half a second before
 * running the callback and closing. On failure the field is cleared and the button is re-armed.
 */
using System;
using Minonix.Client.Gui.Core.tk2d;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Widgets;
using JetBrains.Annotations;
using SmartLocalization.Editor;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.AskNamePopup
{
    public class AskNameVo : IValueObject
    {
        [UsedImplicitly]
        public string Name { get; set; }
        [UsedImplicitly]
        public bool IsDebug { get; set; }

        /// <summary>
        /// Runs once the name is saved, just before the popup closes.
        /// </summary>
        public Action CallbackAction;
    }

    public class AskNamePopup : HeroesPopup<AskNameVo>
    {
        private const float TimeoutTime = 0.5f;

        [SerializeField]
        private HeroesInputField _inputField;
        [SerializeField]
        private DisableableButton _confirmButton;
        [SerializeField]
        private Text _descriptionText;
        [SerializeField]
        private LocalizedText _incorrectDescText;
        [SerializeField]
        private GameObject _loadingGameObject;
        [SerializeField]
        private GameObject _crossGameObject;
        [SerializeField]
        private GameObject _checkGameObject;

        public Signal<string> OnConfirmNameSignal = new Signal<string>();
        public Signal<string> OnInputChangeSignal = new Signal<string>();

        /// <summary>
        /// Countdown in seconds; a negative value means idle. OnSuccess sets it to TimeoutTime.
        /// </summary>
        private float _time = -1;

        public tk2dUIItem CloseButton {
            get
            {
                return _closeButton;
            }
        }

        public HeroesInputField InputField {
            get { return _inputField; }
        }

        internal DisableableButton ConfirmButton {
            get {
                return _confirmButton;
            }
        }

        /// <summary>
        /// Example: at 60 fps _time falls from 0.5 by about 0.017 per frame, reaches zero after
        /// about 30 frames, and then CloseAfterTimeout runs.
        /// </summary>
        private void Update()
        {
            if (_time < 0)
            {
                return;
            }

            _time -= Time.deltaTime;

            if (_time <= 0)
            {
                CloseAfterTimeout();
            }
        }

        protected override void Init()
        {
            SetDefaultViewState();
        }

        /// <summary>
        /// Initial state: description shown, error hidden, and confirm disabled until the mediator
        /// sees a valid length.
        /// </summary>
        internal void SetDefaultViewState()
        {
            _descriptionText.gameObject.SetActive(true);
            _crossGameObject.gameObject.SetActive(false);
            _incorrectDescText.gameObject.SetActive(false);
            _confirmButton.SetEnabled(false);
        }

        /// <summary>
        /// Shows the offending characters inside the localized error text and keeps confirm
        /// disabled.
        /// </summary>
        internal void SetIncorrectSymbol(string symbols)
        {
            _descriptionText.gameObject.SetActive(false);
            _crossGameObject.gameObject.SetActive(true);
            _incorrectDescText.gameObject.SetActive(true);
            _incorrectDescText.UpdateValue(LocalizedTextKey.AskNamePopupIncorrectSymbols, symbols);
            _confirmButton.SetEnabled(false);
        }

        /// <summary>
        /// Hides the error but leaves the confirm button to the mediator's length check.
        /// </summary>
        internal void SetReadyViewState()
        {
            _descriptionText.gameObject.SetActive(true);
            _crossGameObject.gameObject.SetActive(false);
            _incorrectDescText.gameObject.SetActive(false);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _inputField.OnTextChange += OnTextChange;
            _confirmButton.UiItem.OnClick += ButtonOnClick;
        }

        private void OnTextChange(string s)
        {
            OnInputChangeSignal.Dispatch(s);
        }

        /// <summary>
        /// In debug mode the popup closes without saving a name or running CallbackAction.
        /// </summary>
        private void ButtonOnClick()
        {
            if (ValueObject.IsDebug)
            {
                Close();
            }
            else
            {
                // Unhooking prevents a second submit while the save request is pending.
                _confirmButton.UiItem.OnClick -= ButtonOnClick;
                _confirmButton.SetEnabled(false);
                _descriptionText.gameObject.SetActive(false);
                _loadingGameObject.gameObject.SetActive(true);
                OnConfirmNameSignal.Dispatch(_inputField.Text);
            }
        }

        internal void OnSuccess()
        {
            _checkGameObject.SetActive(true);
            _descriptionText.gameObject.SetActive(false);
            _loadingGameObject.gameObject.SetActive(false);
            _time = TimeoutTime;
        }

        private void CloseAfterTimeout()
        {
            if (Data.CallbackAction != null)
            {
                Data.CallbackAction();
            }

            Close();
        }

        /// <summary>
        /// Re-arms the button but leaves it disabled until the mediator enables it for new valid
        /// input.
        /// </summary>
        internal void OnFail()
        {
            _confirmButton.UiItem.OnClick += ButtonOnClick;
            _confirmButton.SetEnabled(false);
            _inputField.Text = string.Empty;
            _loadingGameObject.gameObject.SetActive(false);
            SetDefaultViewState();
        }

        /// <summary>
        /// Resets the description and loading visuals, so the next opening starts from the default
        /// look.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            _descriptionText.gameObject.SetActive(true);
            _loadingGameObject.gameObject.SetActive(false);
            _inputField.OnTextChange -= OnTextChange;
            _confirmButton.UiItem.OnClick -= ButtonOnClick;
        }
    }
}
