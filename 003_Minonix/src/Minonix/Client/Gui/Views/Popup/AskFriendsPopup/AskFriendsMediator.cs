/*
 * Connects the ask-friends popup to the social network. When the popup initialises, the mediator
 * fills it with FriendManager.AppFriends. When the ask button fires, it builds a localized energy
 * request for the chosen ids and dispatches SEND_REQUEST. Result listeners on Social.Dispatcher
 * are added for each request and removed on success, cancel or error. On success the returned ids
 * go to DataService.AskEnergyFromFriends, whose callback tells the view to drop the asked friends
 * and re-arm the ask button.
 */
using System.Collections.Generic;
using Minonix.Client.Gui.Services;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SmartLocalizationHelpers;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using JetBrains.Annotations;
using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Data.Models;
using Minonix.Client.SocialNetwork.Interfaces;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.AskFriendsPopup {
    [UsedImplicitly]
    public class AskFriendsMediator : EventMediator
    {
        [Inject]
        public AskFriendsPopup View { get; set; }

        [Inject]
        public ISocialNetworkProxy DataService { get; set; }

        [Inject]
        public ISocialServiceApi Social { get; set; }

        [Inject]
        public IFriendManager FriendManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.OnInit += OnPopupInit;
            View.AskClickAction += OnAskClick;
        }

        public override void OnRemove()
        {
            View.OnInit -= OnPopupInit;
            View.AskClickAction -= OnAskClick;
			
            base.OnRemove();
        }

        private void OnAskClick(string[] list)
        {
            var request = new RequestVo();
            // The message puts the player's name in front of the localized request text.
            request.Message = FriendManager.User.Name + " " + LocalizedTextKey.AskEnergyRequestMessage.GetTextValueOrKeyname();
            request.Title = LocalizedTextKey.AskEnergyRequestTitle.GetTextValueOrKeyname();
            request.To = list;

            // Listeners are added per click and removed by whichever result handler runs, so they
            // don't pile up across requests.
            Social.Dispatcher.AddListener(SocialEvent.REQUEST_SUCCESS, OnSendRequestHandler);
            Social.Dispatcher.AddListener(SocialEvent.REQUEST_CANCEL, OnCancelSendRequestHandler);
            Social.Dispatcher.AddListener(SocialEvent.REQUEST_ERROR, OnErrorSendRequestHandler);
            dispatcher.Dispatch(SocialEvent.SEND_REQUEST, request);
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
            var usersList = FriendManager.AppFriends;
            View.InitFriends(usersList);
        }

        private void OnSendRequestHandler(IEvent payload)
        {
            RemoveListeners();
            // The success payload is read as a comma-separated id string; for example, "a, b"
            // becomes ["a", "b"] after trimming spaces.
            var userIds = payload.data.ToString().Split(new [] {','});
            var requestUserIds = new List<string>(userIds);
            for (var i = 0; i < requestUserIds.Count; i++)
            {
                requestUserIds[i] = requestUserIds[i].Trim(' ');
            }

            // The bool overload is the callback; its status is not checked, so the view updates
            // either way.
            DataService.AskEnergyFromFriends(requestUserIds, OnSendRequestHandler);
        }

        private void OnSendRequestHandler(bool status)
        {
            RemoveListeners();
            View.UpdateFriends();
        }
    }
}
