/*
 * Popup for inviting friends, with a simple mode and a reward mode; each mode has its own list.
 * Init raises OnInit so the mediator can configure the popup. SetMode chooses the active list,
 * which InitFriends, UpdateFriends, filtering and InviteFriendsList all use. Text in the search
 * field filters the active list. The invite button unsubscribes itself on each click and is
 * re-armed by UpdateFriends or OnCancelSend.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.SocialNetwork.Data.Models;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.InviteFriends {
    public class InviteFriendsPopup : HeroesPopup<InviteFriendsVO> {

        #region Inspetor Fields

        [SerializeField]
        private HeroesInputField _inputField;

        [SerializeField]
        private GameObject _simpleMode;

        [SerializeField]
        private GameObject _rewardMode;

        [SerializeField]
        private InviteFriendsList _inviteSimpleList;

        [SerializeField]
        private InviteFriendsList _inviteRewardList;

        [SerializeField]
        internal InviteFriendsRewardBox InviteFriendsRewardBox;

        [SerializeField]
        private tk2dUIItem _button;

        [SerializeField]
        private LocalizedText _description;
        #endregion //Inspetor Fields

        #region Fields

        /// <summary>
        /// Null until SetMode is called; any member that uses the list needs SetMode to have run
        /// first.
        /// </summary>
        private InviteFriendsList _inviteFriendsList;

        #endregion //Fields

        #region Events

        public event Action OnInit;
        public event Action InviteClickAction;

        
        #endregion //Events

        #region Properties

        public InviteFriendsList InviteFriendsList {
            get {
                return _inviteFriendsList;
            }
        }
        #endregion //Properties

        #region Public Methods
        
        protected override void Init() {
            if(OnInit != null) {
                OnInit();
            }
        }

        internal void SetDescription(int value) {
            _description.UpdateValue(LocalizedTextKey.InviteFriendsPopupDescription, value);
        }

        /// <summary>
        /// Only the two listed modes assign the list; any other value leaves the previous list
        /// active. The scroll position is reset on every call.
        /// </summary>
        internal void SetMode(InviteFriendsPopupMode mode) {
            switch(mode) {
                case InviteFriendsPopupMode.Simple:
                    _simpleMode.SetActive(true);
                    _rewardMode.SetActive(false);
                    _inviteFriendsList = _inviteSimpleList;
                    break;
                case InviteFriendsPopupMode.Reward:
                    _simpleMode.SetActive(false);
                    _rewardMode.SetActive(true);
                    _inviteFriendsList = _inviteRewardList;
                    break;
            }
            _inviteFriendsList.ResetScroll();
        }

        public void InitFriends(List<IInvitableUserVo> usersData, int coinsRewardForFriendInviting) {
            _inviteFriendsList.CoinsRewardForFriendInviting = coinsRewardForFriendInviting;
            _inviteFriendsList.InitializeList(usersData);
        }

        /// <summary>
        /// Called after a send completes: it removes the invited users, clears the search text and
        /// re-arms the invite button.
        /// </summary>
        public void UpdateFriends() {
           _inviteFriendsList.UpdateList();
            _inputField.Text = string.Empty;
            _button.OnClick += ButtonOnClick;
        }

        protected override void OnEnable() {
            base.OnEnable();
            _inputField.OnTextChange += OnFinishInput;
            _button.OnClick += ButtonOnClick;
        }

        /// <summary>
        /// Unsubscribes before raising InviteClickAction so a second tap cannot send again while a
        /// request is in progress.
        /// </summary>
        private void ButtonOnClick() {
            _button.OnClick -= ButtonOnClick;
            if(InviteClickAction != null) {
                InviteClickAction();
            }
        }

        public void OnCancelSend() {
            _button.OnClick += ButtonOnClick;
        }

        public void OnErrorSend() {
        }

        protected override void OnDisable() {
            base.OnDisable();
            _button.OnClick -= ButtonOnClick;
            _inputField.OnTextChange -= OnFinishInput;
            _simpleMode.SetActive(false);
            _rewardMode.SetActive(false);
        }

        /// <summary>
        /// Case-insensitive substring match on the name; empty text matches every friend because
        /// Contains("") is true.
        /// </summary>
        private void OnFinishInput(string inputText) {
            inputText = inputText.ToLower();
            _inviteFriendsList.FilterOn((e) => e.Name.ToLower().Contains(inputText));
        }
        #endregion //Public Methods
    }
}
