/*
 * Stores social network state: lists of invite ids, flags for collected connect and invite
 * rewards, friend lists built from social users, and character infos keyed by ObjectId. The friend
 * collections are get-only, so they can change only through the Create, Update and Set methods or
 * by mutating the returned objects.
 */
using System.Collections.Generic;
using Minonix.Client.SocialNetwork.Data.Models;
using Motor.Protocol.Messages;
using Motor.Protocol.Statistics;
using Motor.Shared;

namespace Minonix.Client.Common.Models
{
    public interface ISocialNetworkModel
    {
        List<string> Invites { get; set; }
        List<string> InvitesAccepted { get; set; }
        
        ConnectReward ConnectReward { get; set; }
        bool RewardForInviteFriendsCollected { get; set; }
        bool RewardForSocialConnectCollected { get; set; }

        List<HeroesFbUserVo> SocialFriends { get; }
        List<ObjectId> SocialFriendsObjectIds { get; }
        List<HeroesFbUserVo> GiftableFriends { get; }

        Dictionary<ObjectId, FacebookUser> SocialUsers { get; }
        Dictionary<ObjectId, CharacterInfo> CharacterInfos { get; set; }

        void CreateFriends(List<IInvitableUserVo> invitableUsersVo);
        void UpdateSocialFriends(List<FacebookUser> users);
        /// <summary>
        /// Takes ObjectIds, while GiftableFriends returns HeroesFbUserVo entries.
        /// </summary>
        void SetGiftableFriends(List<ObjectId> idsList);
        void AddToInviteList(List<string> friendIds);

        void AddCharacterInfo(ObjectId id, CharacterInfo info);
    }
}
