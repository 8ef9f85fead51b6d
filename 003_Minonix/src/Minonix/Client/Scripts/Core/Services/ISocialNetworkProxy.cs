namespace Minonix.Client.Scripts.Core.Services
{
	using System;
	using System.Collections.Generic;
	using Motor.Protocol.Messages;
	using Motor.Shared;

	/// <summary>
	/// Distinct from the proxy of the same name in Minonix.Client.Network.Proxy. Here, asking for
	/// energy also takes string friend ids.
	/// </summary>
	public interface ISocialNetworkProxy
	{
		void CollectFriendsReward(Action<UserReward> onComplete);

		void InviteFriends(List<string> friendIds, Action<bool> onComplete);

		void AskEnergyFromFriends(List<string> friendIds, Action<bool> onComplete);

		void GetRewardForConnect(Action<bool> onComplete);

		void GetSocialInvites(Action<bool> onComplete);
	}
}
