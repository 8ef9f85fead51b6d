/*
 * Records how many app friends the player has and fills the social network model with those
 * friends. It then requests Facebook user data for their ids with the "fb" lookup. When that reply
 * arrives, the handler passes the list to SocialNetworkModel.UpdateSocialFriends, so the friend
 * entries exist before their social details are filled in.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SocialNetwork.Interfaces;
using JetBrains.Annotations;
using Motor.Protocol.Statistics;
using strange.extensions.command.impl;

namespace Minonix.Client.Common.Controllers
{
    public class GetSocialFriendsCommand : Command
    {
        [UsedImplicitly, Inject]
        public ISocialNetworkProxy SocialNetworkProxy { get; set; }

        [UsedImplicitly, Inject]
        public ISocialNetworkService SocialNetworkService { get; set; }

        [UsedImplicitly, Inject]
        public IApp App { get; set; }

        [UsedImplicitly, Inject]
        public IFriendManager FriendManager { get; set; }

        [UsedImplicitly, Inject]
        public ISocialNetworkModel SocialNetworkModel { get; set; }

        public override void Execute()
        {
            // The count is taken from AppFriends as it is when the command runs.
            App.UserData.SocialGameFriendsCount = FriendManager.AppFriends.Count;

            SocialNetworkModel.CreateFriends(FriendManager.AppFriends);
            SocialNetworkService.GetFacebookUsers(FriendManager.AppFriendsIds, "fb", OnGetFriendsHandler);
        }

        private void OnGetFriendsHandler(List<FacebookUser> list)
        {
            SocialNetworkModel.UpdateSocialFriends(list);
        }
    }
}
