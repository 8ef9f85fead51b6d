/*
 * Disposable proxy for collecting a chest reward or fetching mission reward info by integer id,
 * with separate success and failure callbacks.
 */
namespace Minonix.Client.Network.Proxy
{
	#region Imports
	using System;
	using Motor.Protocol.Messages;

	#endregion

	public interface IRewardProxy : IDisposable
	{
		void CollectChestReward(int chestId, Action<CollectChestRewardSuccess> succeed, Action<CollectChestRewardFail> failed);

		void GetMissionReward(int missionId, Action<GetMissionRewardInfoSuccess> succeed, Action<GetMissionRewardInfoFail> failed);
	}
}
