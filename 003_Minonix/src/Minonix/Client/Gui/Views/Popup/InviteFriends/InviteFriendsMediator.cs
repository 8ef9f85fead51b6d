/*
 * Connects the invite popup to the social services. On popup init it picks simple or reward mode
 * and loads the invitable friends into the current list. In reward mode it also asks for accepted
 * invites to fill the reward box. On an invite click it sends one request through the social
 * dispatcher and listens for success, cancel or error. Each outcome removes all three listeners,
 * so only one handler runs per send. On success it passes the returned ids to the invite service
 * and then refreshes the list. Debug data skips the services and uses built-in test data.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SmartLocalizationHelpers;
using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Data.Models;
using Minonix.Client.SocialNetwork.Facebook.Models;
using Minonix.Client.SocialNetwork.Interfaces;
using Minonix.Client.Statistics.Signals;
using SmartLocalization;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using System.Collections.Generic;

namespace Minonix.Client.Gui.Views.Popup.InviteFriends {
    public class InviteFriendsMediator : EventMediator {

        #region Properties

        [Inject]
        public InviteFriendsPopup View {
            get;
            set;
        }

        [Inject]
        public ISocialNetworkProxy DataService {
            get;
            set;
        }

        [Inject]
        public ISocialServiceApi Social {
            get;
            set;
        }

        [Inject]
        public IFriendManager FriendManager {
            get;
            set;
        }

        [Inject]
        public IApp App {
            get;
            set;
        }

        [Inject]
        public ISettings Settings {
            get;
            set;
        }

        [Inject]
        public ISocialNetworkModel SocialNetworkModel {
            get;
            set;
        }

        [Inject]
        public SendStatisticEventSignal SendStatisticEventSignal {
            get;
            set;
        }

        #endregion //Properties

        #region Public Methods

        /// <summary>
        /// Subscribes to the view's init and click events; OnRemove unsubscribes them in the same
        /// pairs.
        /// </summary>
        public override void OnRegister() {
            base.OnRegister();
            View.OnInit += OnPopupInit;
            View.InviteClickAction += ViewOnInviteClickAction;
        }

        public override void OnRemove() {
            View.OnInit -= OnPopupInit;
            View.InviteClickAction -= ViewOnInviteClickAction;
            base.OnRemove();
        }
        #endregion //Public Methods

        #region Private Methods

        /// <summary>
        /// SetMode must run before InitFriends, because it chooses which list InitFriends fills.
        /// The debug branch fills the reward box and twelve test friends with a reward of 77, then
        /// returns without calling any service.
        /// </summary>
        private void OnPopupInit() {
            View.SetDescription(Settings.GameSettings.CoinsRewardForFriendInviting);
            if(View.Data.IsDebug) {
                View.SetMode(InviteFriendsPopupMode.Reward);
                var invitedFriendIds = new List<string> {
                        "1000000000000001",
                        "1000000000000002",
                        "1000000000000003"
                };
                View.InviteFriendsRewardBox.Initialize(invitedFriendIds, true);
                var data = new List<IInvitableUserVo>();
                for(int i = 0; i < 12; i++) {
                    data.Add(new FbUserFriendVO {
                        Id = "i" + i,
                        Name = "Test_" + i,
                        PhotoUrl = "http://i.imgur.com/zkYlB.jpg"
                    });
                }

                View.InitFriends(data, 77);
                return;
            }

            // Once the invite reward has been collected the popup uses simple mode and skips the
            // invite lookup; otherwise the reward box is filled when GetSocialInvites calls back.
            if(SocialNetworkModel.RewardForInviteFriendsCollected) {
                View.SetMode(InviteFriendsPopupMode.Simple);
            } else {
                View.SetMode(InviteFriendsPopupMode.Reward);
                DataService.GetSocialInvites(OnGetInvites);
            }
            FriendManager.UpdateInvitableFriends();
            View.InitFriends(FriendManager.InvitableFriends, Settings.GameSettings.CoinsRewardForFriendInviting);
        }

        /// <summary>
        /// Fills the reward box from the model's accepted invites; the success flag is not checked.
        /// </summary>
        private void OnGetInvites(bool isSuccess) {
            View.InviteFriendsRewardBox.Initialize(SocialNetworkModel.InvitesAccepted, false);
        }

        /// <summary>
        /// The statistic is sent with the number of selected ids before the debug check, so debug
        /// clicks are counted too. In debug the list is refreshed as if the invite had been sent.
        /// </summary>
        private void ViewOnInviteClickAction() {
            var selectedItems = View.InviteFriendsList.SelectedItemIds.ToArray();
            SendStatisticEventSignal.Dispatch(Statistics.Events.StatisticsEventType.SocialInvitePressInvite, selectedItems.Length);
            if(View.Data.IsDebug) {
                View.UpdateFriends();
                return;
            }
            var request = new RequestVo {
                Message = LocalizedTextKey.InviteFriendsMessage.GetTextValueOrKeyname(),
                Title = LocalizedTextKey.InviteFriendsTitle.GetTextValueOrKeyname(),
                To = selectedItems
            };
            // Listeners are added for each send and removed by whichever outcome arrives, so
            // repeated sends do not pile up handlers.
            Social.Dispatcher.AddListener(SocialEvent.REQUEST_SUCCESS, OnSendInviteHandler);
            Social.Dispatcher.AddListener(SocialEvent.REQUEST_CANCEL, OnCancelInviteHandler);
            Social.Dispatcher.AddListener(SocialEvent.REQUEST_ERROR, OnErrorInviteHandler);
            dispatcher.Dispatch(SocialEvent.SEND_REQUEST, request);
        }

        private void OnCancelInviteHandler() {
            RemoveListeners();
            View.OnCancelSend();
        }

        private void OnErrorInviteHandler() {
            RemoveListeners();
            View.OnErrorSend();
        }

        /// <summary>
        /// The payload data is read as a comma-separated id string and each id is trimmed of
        /// spaces; for example "11, 22" becomes "11" and "22". Names are saved before UpdateFriends
        /// clears the selection.
        /// </summary>
        private void OnSendInviteHandler(IEvent payload) {
            RemoveListeners();
            FriendManager.SaveInvitableFriendsNames(View.InviteFriendsList.SelectedItemsNames);
            var friendsIds = payload.data.ToString().Split(',');
            var friendsIdsList = new List<string>(friendsIds);
            for(int i = 0; i < friendsIdsList.Count; i++) {
                friendsIdsList[i] = friendsIdsList[i].Trim(' ');
            }
            DataService.InviteFriends(friendsIdsList, OnSendInviteHandler);
        }

        /// <summary>
        /// Callback from DataService.InviteFriends; the list is refreshed whatever the status.
        /// </summary>
        private void OnSendInviteHandler(bool status) {
            RemoveListeners();
            View.UpdateFriends();
        }

        private void RemoveListeners() {
            Social.Dispatcher.RemoveListener(SocialEvent.REQUEST_SUCCESS, OnSendInviteHandler);
            Social.Dispatcher.RemoveListener(SocialEvent.REQUEST_CANCEL, OnCancelInviteHandler);
            Social.Dispatcher.RemoveListener(SocialEvent.REQUEST_ERROR, OnErrorInviteHandler);
        }
        #endregion //Private Methods
    }
}
