/*
 * Sends chest-reward collection and mission-reward info requests through the base client,
 * forwarding each typed reply to the matching callback.
 */
using System;

using Minonix.Client.Network.Proxy;

using Motor.Client.Network;
using Motor.Protocol.Messages;

namespace Minonix.Client.Network.Proxy
{
	public sealed class RewardProxy : NetworkProxy, IRewardProxy
	{
		public RewardProxy(MotorClient client) : base(client)
		{
		}
		
		public void CollectChestReward(int chestId, Action<CollectChestRewardSuccess> succeed, Action<CollectChestRewardFail> failed)
        {
            var request = new CollectChestReward();
            request.ChestId = chestId;
            // Each handler ignores the sender and hands only the message to the caller.
            this.Client.SendMessage<CollectChestRewardSuccess, CollectChestRewardFail>(request, (sender, message) =>
            {
                succeed(message);
            }, (sender, message) =>
            {
                failed(message);
            });
        }

        /// <summary>
        /// This sends GetMissionRewardInfo and passes on the info reply; it does not collect a
        /// reward itself.
        /// </summary>
        public void GetMissionReward(int missionId, Action<GetMissionRewardInfoSuccess> succeed, Action<GetMissionRewardInfoFail> failed)
		{
            var request = new GetMissionRewardInfo { MissionId = missionId };


            Client.SendMessage<GetMissionRewardInfoSuccess, GetMissionRewardInfoFail>(request, (sender, message) =>
			{
				succeed(message);
			},
			(sender, message) =>
			{
				failed(message);
			});
		}
	}
}
