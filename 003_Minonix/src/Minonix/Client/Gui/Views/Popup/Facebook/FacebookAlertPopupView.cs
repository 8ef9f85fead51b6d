/*
 * Shows a Facebook user's avatar, name and level, and turns Yes and Cancel clicks into signals
 * that carry the popup's FacebookAlertData. Initialize casts ValueObject, starts loading the
 * avatar and fills in the default name and the level. It then asks the Graph API for the real
 * name, which replaces the default if the request succeeds. The signals are created in Awake, and
 * the button clicks are bound and unbound with enable and disable.
 */
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.InviteFriends;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Facebook.Unity;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.Facebook
{
    public sealed class FacebookAlertPopupView : BasePopup
    {
        #region Fields
        // Controls
        [SerializeField, UsedImplicitly] private UserAvatar _userAvatar;
        [SerializeField, UsedImplicitly] private Text _playerNameText;
        [SerializeField, UsedImplicitly] private Text _playerLevelText;

        [SerializeField, UsedImplicitly] private tk2dUIItem _yesButton;
        [SerializeField, UsedImplicitly] private tk2dUIItem _cancelButton;

        private FacebookAlertData _data;
        #endregion

        #region Properties

        public Signal<FacebookAlertData> YesSignal { get; private set; }
        public Signal<FacebookAlertData> CancelSignal { get; private set; }

        #endregion

        #region Common Methods

        public override void Initialize()
        {
            base.Initialize();

            // The cast throws if ValueObject is not FacebookAlertData.
            _data = (FacebookAlertData)ValueObject;

            _userAvatar.LoadImage(_data.FacebookId);

            // Builds the Graph API path; for example, id "123" gives "/123?fields=name".
            var myFbData = string.Format("/{0}?fields=name", _data.FacebookId);
            FB.API(myFbData, HttpMethod.GET, OnGetPlayerName);

            // The default name shows until OnGetPlayerName replaces it.
            _playerNameText.text = App.Instance.DefaultName;

            _playerLevelText.text = _data.Level;
        }

        protected override void Awake()
        {
            base.Awake();

            YesSignal = new Signal<FacebookAlertData>();
            CancelSignal = new Signal<FacebookAlertData>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _yesButton.OnClick += OnYes;
            _cancelButton.OnClick += OnCancel;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _yesButton.OnClick -= OnYes;
            _cancelButton.OnClick -= OnCancel;
        }

        #endregion
        #region Methods

        private void OnYes()
        {
            YesSignal.Dispatch(_data);
        }

        private void OnCancel()
        {
            CancelSignal.Dispatch(_data);
        }

        private void OnGetPlayerName(IGraphResult result)
        {
            // On an error or a cancelled request, the default name stays.
            if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
            {
                return;
            }

            object name;
            if (result.ResultDictionary.TryGetValue("name", out name))
            {
                // Replaces the default name with the value returned by the Graph API.
                _playerNameText.text = (string)name;
            }
        }
        #endregion
    }
}
