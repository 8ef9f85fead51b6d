/*
 * Popup view for asking friends for energy. It raises OnInit so its mediator can supply friends,
 * filters the list as the search text changes, and raises AskClickAction with the selected ids.
 * The ask button unhooks itself on click; UpdateFriends and OnCancelSend hook it up again.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.SocialNetwork.Data.Models;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.AskFriendsPopup {
    public class AskFriendsPopup : HeroesPopup<AskFriendVo>
    {
        [SerializeField]
        private HeroesInputField _inputField;
        [SerializeField]
        private AskFriendsList _friendsList;
        [SerializeField]
        private tk2dUIItem _askButton;

        public event Action OnInit;
        public event Action<string[]> AskClickAction;

        protected override void Init()
        {
            if (OnInit != null)
            {
                OnInit();
            }
        }

        [PublicAPI]
        public void InitFriends(List<IInvitableUserVo> usersData)
        {
            // Scrolls back to the top after the list is rebuilt.
            _friendsList.InitializeList(usersData);
            _friendsList.ResetScroll();
        }

        /// <summary>
        /// Called after a successful send: removes the asked friends, clears the search field and
        /// re-arms the ask button.
        /// </summary>
        public void UpdateFriends()
        {
            _friendsList.UpdateList();
            _inputField.Text = string.Empty;
            _askButton.OnClick += ButtonOnClick;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _inputField.OnTextChange += OnFinishInput;
            _askButton.OnClick += ButtonOnClick;
        }

        /// <summary>
        /// Unsubscribes first, so further clicks are ignored until the mediator reports a result.
        /// </summary>
        private void ButtonOnClick()
        {
            _askButton.OnClick -= ButtonOnClick;
            if (AskClickAction != null)
            {
                AskClickAction(_friendsList.SelectedItemIds.ToArray());
            }
        }

        public void OnCancelSend()
        {
            _askButton.OnClick += ButtonOnClick;
        }

        public void OnErrorSend()
        {
            
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _inputField.OnTextChange -= OnFinishInput;
            _askButton.OnClick -= ButtonOnClick;
        }

        private void OnFinishInput(string inputText)
        {
            // Case-insensitive substring match; for example, typing "an" keeps "Ann" and "Dan".
            _friendsList.FilterOn(e => e.Name.ToLower().Contains(inputText.ToLower()));
        }
    }
}
