/*
 * Drives the send-gift popup between the social network request dialog and the mail box service.
 * On init it loads friends. The first time, it builds the social friend list from the app friends
 * and fetches their Facebook data before filling the view. Later, it only refreshes today's
 * recipients and fills the view with the giftable friends. A send click records a statistics
 * event, builds a request with a localized title and message, subscribes to three outcome events
 * on Social's dispatcher and dispatches SEND_REQUEST. Each outcome handler first removes those
 * listeners; success converts the returned ids to character ids, sends the gift and then refreshes
 * the view.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Data.Models;
using Minonix.Client.SocialNetwork.Interfaces;
using Motor.Protocol.Statistics;
using Motor.Shared;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using Minonix.Client.SmartLocalizationHelpers;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;


namespace Minonix.Client.Gui.Views.Popup.SendGiftPopup
{
    public class SendGiftMediator : EventMediator
    {
        [Inject]
        public SendGiftPopup View { get; set; }

        [Inject]
        public IMailBoxService MailBoxService { get; set; }

        [Inject]
        public ISocialServiceApi Social { get; set; }

        [Inject]
        public IFriendManager FriendManager { get; set; }

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public ISocialNetworkService SocialNetworkService { get; set; }

        [Inject]
        public ISocialNetworkModel SocialNetworkModel { get; set; }

        [Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            View.OnInit += OnPopupInit;
            
            View.SendClickAction += OnSendClick;

        }

        public override void OnRemove()
        {
            View.OnInit -= OnPopupInit;
            View.SendClickAction -= OnSendClick;
            base.OnRemove();
        }

        private void OnSendClick(string[] list)
        {
            // The statistics value is the number of chosen recipients.
            SendStatisticEventSignal.Dispatch(StatisticsEventType.SocialSendGiftPressSend, list.Length);

            var requestInfo = new RequestVo
                              {
                                  Message = FriendManager.User.Name + " " +
                                            LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.SendGiftRequestMessage),
                                  Title = LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.SendGiftRequestTitle),
                                  To = list,
                              };

            // These listeners are added on each send and removed by every outcome handler, so they
            // are not attached between sends.
            Social.Dispatcher.AddListener(SocialEvent.REQUEST_SUCCESS, OnSendRequestHandler);
            Social.Dispatcher.AddListener(SocialEvent.REQUEST_CANCEL, OnCancelSendRequestHandler);
            Social.Dispatcher.AddListener(SocialEvent.REQUEST_ERROR, OnErrorSendRequestHandler);

            dispatcher.Dispatch(SocialEvent.SEND_REQUEST, requestInfo);
        }

        private void OnCancelSendRequestHandler()
        {
            RemoveListeners();
            View.OnCancelSend();
        }

        private void OnErrorSendRequestHandler()
        {
            RemoveListeners();
            View.OnErrorSend();
        }

        private void RemoveListeners()
        {
            Social.Dispatcher.RemoveListener(SocialEvent.REQUEST_SUCCESS, OnSendRequestHandler);
            Social.Dispatcher.RemoveListener(SocialEvent.REQUEST_CANCEL, OnCancelSendRequestHandler);
            Social.Dispatcher.RemoveListener(SocialEvent.REQUEST_ERROR, OnErrorSendRequestHandler);
        }

        private void OnPopupInit()
        {
            // An empty SocialFriends list means friends were never loaded, and in that case the
            // view is filled inside the callback after the request returns.
            if (SocialNetworkModel.SocialFriends.Count == 0)
            {
                SocialNetworkModel.CreateFriends(FriendManager.AppFriends);
                SocialNetworkService.GetFacebookUsers<string>(
                    FriendManager.AppFriendsIds,
                    "fb",
                    responce =>
                    {
                        SocialNetworkModel.UpdateSocialFriends(responce);
                        SocialNetworkService.UpdateHeroesFbFriendsOnTodayReceipents();
                        View.InitFriends(SocialNetworkModel.GiftableFriends);
                    });
            }
            else
            {
                SocialNetworkService.UpdateHeroesFbFriendsOnTodayReceipents();
                View.InitFriends(SocialNetworkModel.GiftableFriends);
            }
        }

        private void OnSendRequestHandler(IEvent payload)
        {
            RemoveListeners();

            // The success payload is read as a comma-separated string of ids, and each id is
            // trimmed of spaces, so "a, b" gives "a" and "b".
            var fbIds = payload.data.ToString().Split(',');
            var friendsIdsList = new List<string>(fbIds);

            for (int i = 0; i < friendsIdsList.Count; i++)
            {
                friendsIdsList[i] = friendsIdsList[i].Trim(' ');
            }

            var characterIdList = SocialNetworkService.GetCharactersIdsByFbIds(friendsIdsList);
            // The mail box callback is the bool overload below, which runs whatever the status and
            // refreshes the friend list.
            MailBoxService.SendGift(characterIdList, OnSendRequestHandler);
        }

        private void OnSendRequestHandler(bool status)
        {
            RemoveListeners();
            View.UpdateFriends();
        }
    }
}
