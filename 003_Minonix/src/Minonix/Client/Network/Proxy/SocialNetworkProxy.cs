/*
 * Wraps social requests, each sent through the base client: connect rewards, invites, energy
 * requests, gifts, the inbox and reward collection. Methods use two reply styles. Most pass the
 * typed success or fail message to separate callbacks. InviteFriends, AskEnergyFromFriends,
 * GiveEnergy and SendGift report only a bool through one callback, true on success and false on
 * fail. TakeReward narrows its replies further, to the reward object or the fail reason as text.
 */
using Motor.Shared;
using System;
using System.Collections.Generic;

using Motor.Client.Network;
using Motor.Protocol.Messages;

namespace Minonix.Client.Network.Proxy
{
	public class SocialNetworkProxy : NetworkProxy, ISocialNetworkProxy
	{
		public SocialNetworkProxy(MotorClient client) : base(client)
		{
		}

		/// <summary>
		/// The request has no fields, so no arguments are sent with it.
		/// </summary>
		public void GetRewardForConnect(Action<GetFbConnectRewardInfoSuccess> succeed, Action<GetFbConnectRewardInfoFail> failed)
		{
			var request = new GetFbConnectRewardInfo();

 
            this.Client.SendMessage<GetFbConnectRewardInfoSuccess, GetFbConnectRewardInfoFail>(request, (sender, message) =>
            {
                succeed(message);
            }, (sender, message) =>
            {
                failed(message);
            });
		}


		public void GetSocialInvites(Action<GetFacebookInvitesSuccess> succeed, Action<GetFacebookInvitesFail> failed)
		{
			var request = new GetFacebookInvites();
  
            this.Client.SendMessage<GetFacebookInvitesSuccess, GetFacebookInvitesFail>(request, (sender, message) =>
            {
                succeed(message);
            }, (sender, message) =>
            {
                failed(message);
            });
		}

		public void CollectConnectReward(Action<CollectFbConnectRewardSuccess> succeed, Action<CollectFbConnectRewardFail> failed)
		{
			var request = new CollectFbConnectReward();
			this.Client.SendMessage<CollectFbConnectRewardSuccess, CollectFbConnectRewardFail>(request, (sender, message) =>
			{
				succeed(message);
			}, (sender, message) =>
			{
				failed(message);
			});
		}

		public void CollectFriendsReward(Action<CollectFbFriendsInviteRewardSuccess> succeed, Action<CollectFbFriendsInviteRewardFail> failed)
		{
			var request = new CollectFbFriendsInviteReward();
			this.Client.SendMessage<CollectFbFriendsInviteRewardSuccess, CollectFbFriendsInviteRewardFail>(request, (sender, message) =>
			{
				succeed(message);
			}, (sender, message) =>
			{
				failed(message);
			});
		}

		/// <summary>
		/// The id list is placed in the request as given. The single callback gets true for
		/// InviteFbFriendsSuccess and false for InviteFbFriendsFail, so fail details are dropped.
		/// </summary>
		public void InviteFriends(List<string> friendsIds, Action<bool> succeed)
		{
			var request = new InviteFbFriends
			{
				FacebookIds = friendsIds
			};
			this.Client.SendMessage<InviteFbFriendsSuccess, InviteFbFriendsFail>(request, (sender, message) =>
			{
				succeed(true);
			}, (sender, message) =>
			{
				succeed(false);
			});
		}

		/// <summary>
		/// Friends are given as ObjectIds and sent as CharacterIds. The outcome is reduced to a
		/// bool, as in InviteFriends.
		/// </summary>
		public void AskEnergyFromFriends(List<ObjectId> friendsIds, Action<bool> succeed)
		{
			var request = new AskEnergy
			{
				CharacterIds = friendsIds
			};
			this.Client.SendMessage<AskEnergySuccess, AskEnergyFail>(request, (sender, message) =>
			{
				succeed(true);
			}, (sender, message) =>
			{
				succeed(false);
			});
		}

        public void GetInbox(Action<GetInboxSuccess> succeed, Action<GetInboxFail> failed)
		{
			var request = new GetInbox();
			this.Client.SendMessage<GetInboxSuccess, GetInboxFail>(request, (sender, message) =>
			{
				succeed(message);
			}, (sender, message) =>
			{
				failed(message);
			});
		}

		/// <summary>
		/// The target is named by RequestId, and the caller learns only success as true or fail as
		/// false.
		/// </summary>
		public void GiveEnergy(ObjectId requestId, Action<bool> succeed)
		{
			var request = new GiveEnergy
			{
				RequestId = requestId
			};

			this.Client.SendMessage<GiveEnergySuccess, GiveEnergyFail>(request, (sender, message) =>
			{
				succeed(true);
			}, (sender, message) =>
			{
				succeed(false);
			});
		}

		/// <summary>
		/// This takes the same RequestId field as GiveEnergy but forwards the full reply messages
		/// rather than a bool.
		/// </summary>
		public void ConsumeEnergy(ObjectId requestId, Action<ConsumeEnergySuccess> succeed, Action<ConsumeEnergyFail> failed)
		{
			var request = new ConsumeEnergy
			{
				RequestId = requestId
			};

			this.Client.SendMessage<ConsumeEnergySuccess, ConsumeEnergyFail>(request, (sender, message) =>
			{
				succeed(message);
			}, (sender, message) =>
			{
				failed(message);
			});
		}

		/// <summary>
		/// One request covers all recipients, so a single bool reports the outcome for the whole
		/// list.
		/// </summary>
		public void SendGift(List<ObjectId> recipientsIds, Action<bool> succeed)
		{
			var request = new SendGift
			{
				Recipients = recipientsIds
			};
			this.Client.SendMessage<SendGiftSuccess, SendGiftFail>(request, (sender, message) =>
			{
				succeed(true);
			}, (sender, message) =>
			{
				succeed(false);
			});
		}

		/// <summary>
		/// Several gifts are accepted in one request, and the full reply is forwarded, unlike
		/// SendGift.
		/// </summary>
		public void AcceptGift(List<ObjectId> giftIds, Action<AcceptGiftSuccess> succeed, Action<AcceptGiftFail> failed)
		{
			var request = new AcceptGift
			{
				GiftIds = giftIds
			};
			this.Client.SendMessage<AcceptGiftSuccess, AcceptGiftFail>(request, (sender, message) =>
			{
				succeed(message);
			}, (sender, message) =>
			{
				failed(message);
			});
		}

		public void TakeReward(List<ObjectId> rewardIds, Action<UserReward> succeed, Action<string> failed)
		{
			var request = new TakeReward
			{
				RewardIds = rewardIds
			};
			// Only the Reward field of a success reaches the caller. On fail, Reason is turned
			// into a string with ToString, so callers compare text rather than the reason value.
			this.Client.SendMessage<TakeRewardSuccess, TakeRewardFail>(request, (sender, message) =>
			{
				succeed(message.Reward);
			}, (sender, message) =>
			{
				failed(message.Reason.ToString());
			});
		}
	}
}
