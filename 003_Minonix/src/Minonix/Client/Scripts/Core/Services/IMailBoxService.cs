/*
 * Mailbox service contract for fetching the inbox and its count, connect rewards, energy requests,
 * gifts, rewards, clan join requests and read marks. Several calls take no callback. Accepting and
 * rejecting a clan join report a typed FailedReason.
 */
namespace Minonix.Client.Scripts.Core.Services
{
	#region Using Directives

	using Motor.Protocol.Messages;
	using Motor.Shared;
	using System;
	using System.Collections.Generic;

	#endregion
	
	public interface IMailBoxService
	{
		#region All Methods

		void CollectConnectReward(Action<bool> onComplete);

		void GiveEnergy(ObjectId requestId);

		void ConsumeEnergy(ObjectId requestId);

		void AcceptGift(List<ObjectId> giftIds, Action<List<GiftReward>> succeed);

		void SendGift(List<ObjectId> recipientsIds, Action<bool> succeed);

		void GetMailBox(Action<GetInboxSuccess> succeed);

		void GetMailBoxCount(Action<bool> onComplete);

		/// <summary>
		/// onFail defaults to null, so callers may leave out the failure callback.
		/// </summary>
		void TakeReward(List<ObjectId> rewardIds, Action<UserReward> onSuccess, Action onFail = null);

		void AcceptJoinClan(ObjectId requestId, Action onSucceed, Action<AcceptJoinClanFail.FailedReason> onFail);

		void RejectJoinClan(ObjectId requestId, Action onSucceed, Action<RejectJoinClanFail.FailedReason> onFail);

		void ReadMessage(List<ObjectId> messageIds);

		#endregion
	}
}
