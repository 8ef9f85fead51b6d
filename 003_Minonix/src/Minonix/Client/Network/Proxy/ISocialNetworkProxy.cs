/*
 * Disposable proxy for social-network actions: connect and invite rewards, invites, energy
 * requests, inbox and gifts. Most calls report through typed success and failure callbacks.
 * Invite, ask, give and send take only a bool callback, and TakeReward reports failure as a
 * string.
 */
namespace Minonix.Client.Network.Proxy
{
	#region Imports
	using System;
	using Motor.Protocol.Messages;
	using Motor.Shared;
	using System.Collections.Generic;

	#endregion

	public interface ISocialNetworkProxy : IDisposable
	{
		void GetRewardForConnect(Action<GetFbConnectRewardInfoSuccess> succeed, Action<GetFbConnectRewardInfoFail> failed);

		void GetSocialInvites(Action<GetFacebookInvitesSuccess> succeed, Action<GetFacebookInvitesFail> failed);

		void CollectConnectReward(Action<CollectFbConnectRewardSuccess> succeed, Action<CollectFbConnectRewardFail> failed);

		void CollectFriendsReward(Action<CollectFbFriendsInviteRewardSuccess> succeed, Action<CollectFbFriendsInviteRewardFail> failed);

		/// <summary>
		/// Friend ids are strings here, while AskEnergyFromFriends takes ObjectId values.
		/// </summary>
		void InviteFriends(List<string> friendsIds, Action<bool> succeed);

		void AskEnergyFromFriends(List<ObjectId> friendsIds, Action<bool> succeed);

		void GetInbox(Action<GetInboxSuccess> succeed, Action<GetInboxFail> failed);

		/// <summary>
		/// GiveEnergy and ConsumeEnergy both act on one request id, but only ConsumeEnergy has a
		/// typed failure callback.
		/// </summary>
		void GiveEnergy(ObjectId requestId, Action<bool> succeed);

		void ConsumeEnergy(ObjectId requestId, Action<ConsumeEnergySuccess> succeed, Action<ConsumeEnergyFail> failed);

		void AcceptGift(List<ObjectId> giftIds, Action<AcceptGiftSuccess> succeed, Action<AcceptGiftFail> failed);

		void SendGift(List<ObjectId> recipientsIds, Action<bool> succeed);

		void TakeReward(List<ObjectId> rewardIds, Action<UserReward> succeed, Action<string> failed);
	}
}
