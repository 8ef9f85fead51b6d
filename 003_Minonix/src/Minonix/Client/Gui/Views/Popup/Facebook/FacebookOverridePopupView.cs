/*
 * Shows a saved character's name, level, gems and avatar next to a localized override message, and
 * offers Yes and No. Yes raises YesSignal, and No raises NoSignal with the popup data. Both clear
 * CancelSignal first, so OnClose raises CancelSignal only when the popup closes without a choice.
 * In debug mode the data is never read, and the buttons just close the popup. Deactivate locks all
 * three buttons while the mediator works.
 */
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.InviteFriends;
using Minonix.Client.SmartLocalizationHelpers;
using SmartLocalization;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Minonix.Core.Logger;
using Minonix.Client.Sounds;

namespace Minonix.Client.Gui.Views.Popup.Facebook
{
    public sealed class FacebookOverridePopupView : BasePopup
    {
        #region Fields
        // Controls
        [SerializeField, UsedImplicitly] private UserAvatar _userAvatar;
        [SerializeField, UsedImplicitly] private Text _playerNameText;
        [SerializeField, UsedImplicitly] private Text _playerLevelText;
        [SerializeField, UsedImplicitly] private Text _playerGemsText;
        [SerializeField, UsedImplicitly] private Text _messageText;

        [SerializeField, UsedImplicitly] private tk2dUIItem _yesButton;
        [SerializeField, UsedImplicitly] private tk2dUIItem _noButton;

        private FacebookOverrideData _data;
        #endregion

        #region Properties

        public Signal YesSignal { get; set; }
        public Signal<FacebookOverrideData> NoSignal { get; set; }
        public Signal CancelSignal { get; set; }

        #endregion

        #region Common Methods

        public override void Initialize()
        {
            base.Initialize();

            // Debug popups skip data binding entirely, so _data stays unset.
            if (ValueObject.IsDebug)
            {
                return;
            }

            _data = (FacebookOverrideData)ValueObject;

            // An empty or null character name falls back to the default name, which is also used
            // in the message.
            var playerName = string.IsNullOrEmpty(_data.CharacterInfo.Name) ? App.Instance.DefaultName : _data.CharacterInfo.Name;
            _playerNameText.text = playerName;

            // For example, level 5 shows as "Level 5".
            _playerLevelText.text = "Level " + _data.CharacterInfo.Level;

            _playerGemsText.text = _data.CharacterInfo.Gems.ToString();

            // The avatar loads only when a Facebook id is present.
            if (_data.FacebookId != null)
            {
                _userAvatar.LoadImage(_data.FacebookId);
            }

            // The localized text is a format string with the chosen player name as argument {0}.
            _messageText.text = string.Format(LanguageManager.Instance.GetTextValueOrKeyname("FacebookOverrideText"), playerName);
        }

        public void Deactivate()
        {
            _yesButton.OnClick -= OnYes;
            _noButton.OnClick -= OnNo;

            // The click handlers were removed above, and the buttons are also disabled, so they
            // stay inert.
            _yesButton.enabled = false;
            _noButton.enabled = false;
            _closeButton.enabled = false;
        }

        protected override void Awake()
        {
            base.Awake();

            // The signals are created once per object, and OnYes and OnNo set CancelSignal to
            // null.
            YesSignal = new Signal();
            NoSignal = new Signal<FacebookOverrideData>();
            CancelSignal = new Signal();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _yesButton.OnClick += OnYes;
            _noButton.OnClick += OnNo;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _yesButton.OnClick -= OnYes;
            _noButton.OnClick -= OnNo;
        }

        protected override void OnClose()
        {
            if (ValueObject.IsDebug)
            {
                return;
            }

            // CancelSignal is null after a Yes or No, so closing after a choice does not raise it.
            if (CancelSignal != null)
            {
                CancelSignal.Dispatch();
            }
        }

        #endregion

        #region Methods

        private void OnYes()
        {
            if (ValueObject.IsDebug)
            {
                Close();
                return;
            }

            // Clearing CancelSignal first means the Close that follows does not also trigger the
            // mediator's logout.
            CancelSignal = null;
            YesSignal.Dispatch();
        }

        private void OnNo()
        {
            if (ValueObject.IsDebug)
            {
                Close();
                return;
            }

            CancelSignal = null;
            NoSignal.Dispatch(_data);
        }
        #endregion
    }
}
