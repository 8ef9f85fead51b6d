/*
 * Holds the client's social-network state: the friend list built from invitable users, matched
 * game accounts, invite bookkeeping and cached character infos. CreateFriends replaces the friend
 * list. UpdateSocialFriends then attaches FacebookUser records by matching ids and dispatches the
 * injected signal. GiftableFriends, SocialFriendsObjectIds and SetGiftableFriends skip friends
 * without a FacebookUser, so they find nothing until that matching step has run.
 */
using System.Collections.Generic;
using Minonix.Client.Core;
using Minonix.Client.SocialNetwork.Data.Models;
using Motor.Protocol.Messages;
using Motor.Protocol.Statistics;
using Motor.Shared;

namespace Minonix.Client.Common.Models
{
	public class FacebookNetworkModel : ISocialNetworkModel
	{
		public FacebookNetworkModel()
		{
			SocialUsers = new Dictionary<ObjectId, FacebookUser>();
			SocialFriends = new List<HeroesFbUserVo>();
			Invites = new List<string>();
			InvitesAccepted = new List<string>();
			CharacterInfos = new Dictionary<ObjectId, CharacterInfo>();
		}
		#region Signals

		[Inject]
		public OnGetSocialFriendsSignal OnGetSocialFriendsSignal { get; set; }
		public List<string> Invites { get; set; }
		public List<string> InvitesAccepted { get; set; }
		public ConnectReward ConnectReward { get; set; }
		public bool RewardForInviteFriendsCollected { get; set; }
		public bool RewardForSocialConnectCollected { get; set; }

		public List<HeroesFbUserVo> SocialFriends { get; set; }
		public Dictionary<ObjectId, FacebookUser> SocialUsers { get; set; }
		public Dictionary<ObjectId, CharacterInfo> CharacterInfos { get; set; }

		#endregion

		public List<HeroesFbUserVo> GiftableFriends
		{
			get
			{
				var giftableFriends = new List<HeroesFbUserVo>();
				for (int i = 0; i < SocialFriends.Count; i++)
				{
					// A new list is built on each read, leaving out friends who already received a
					// gift today or who have no linked game user.
					if (SocialFriends[i].IsReceiveGiftToDay == false && SocialFriends[i].FacebookUser!=null)
					{
						giftableFriends.Add(SocialFriends[i]);
					}
				}
				return giftableFriends;
			}
		}

		public List<ObjectId> SocialFriendsObjectIds
		{
			get
			{
				var result = new List<ObjectId>();
				for (int i = 0; i < SocialFriends.Count; i++)
				{
					if (SocialFriends[i].FacebookUser != null)
					{
						result.Add(SocialFriends[i].FacebookUser.CharacterId);
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Clearing first drops previously attached FacebookUser data and gift flags until
		/// UpdateSocialFriends and SetGiftableFriends run again.
		/// </summary>
		public void CreateFriends(List<IInvitableUserVo> invitableUsersVo)
		{
			SocialFriends.Clear();
			for (int i = 0; i < invitableUsersVo.Count; i++)
			{
				SocialFriends.Add(new HeroesFbUserVo(invitableUsersVo[i]));
			}
		}

		public void UpdateSocialFriends(List<FacebookUser> users)
		{
			for (int i = 0; i < users.Count; i++)
			{
				for (int j = 0; j < SocialFriends.Count; j++)
				{
					// There is no break, so every friend with a matching id gets the user, and a
					// later user with the same id overwrites an earlier one.
					if (SocialFriends[j].Id == users[i].FacebookUserId)
					{
						SocialFriends[j].FacebookUser = users[i];
					}
				}
			}
			// The signal is dispatched once after all matching, even when the users list is empty.
			OnGetSocialFriendsSignal.Dispatch();
		}

		public void SetGiftableFriends(List<ObjectId> idsList)
		{
			for (int i = 0; i < SocialFriends.Count; i++)
			{
				if(SocialFriends[i].FacebookUser != null)
				if (idsList.Contains(SocialFriends[i].FacebookUser.CharacterId))
				{
					// This only ever sets the flag to true; friends whose ids are absent from
					// idsList keep their current value.
					SocialFriends[i].IsReceiveGiftToDay = true;
				}

			}
		}

		public void AddToInviteList(List<string> friendIds)
		{
			for (int i = 0; i < friendIds.Count; i++)
			{
				// The linear Contains check keeps Invites free of duplicate ids.
				if(!Invites.Contains(friendIds[i]))
					Invites.Add(friendIds[i]);
			}
		}

		public void AddCharacterInfo(ObjectId id, CharacterInfo info)
		{
			// An empty name is replaced with the app default before the add. This changes the
			// passed info even when the id is already present, in which case the first stored
			// entry is kept.
			if (string.IsNullOrEmpty(info.Name))
			{
				info.Name = App.Instance.DefaultName;
			}
			if (!CharacterInfos.ContainsKey(id))
			{
				CharacterInfos.Add(id, info);
			}
		}
	}
}
