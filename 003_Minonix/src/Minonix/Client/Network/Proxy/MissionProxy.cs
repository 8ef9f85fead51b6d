/*
 * Sends mission start and finish requests through a client held by the NetworkProxy base, which is
 * also declared here. Finish copies the attempt and mission ids from the model and the outcome
 * fields from the result into one request. Each reply is handed unchanged to the success or fail
 * callback. Dispose sets the client to null, so a proxy cannot send after it has been disposed.
 */
using Minonix.Client.Common.Models;
using Motor.Client.Network;
using Motor.Protocol.Messages;

namespace Minonix.Client.Network.Proxy
{
	public sealed class MissionProxy : NetworkProxy, IMissionProxy
	{
		public MissionProxy(MotorClient client) : base(client)
		{
		}

		public void Start(int championId, int missionId, bool isTutorial, System.Action<StartMissionSuccess> succeed, System.Action<StartMissionFail> failed)
		{
			var request = new StartMission
			{
				ChampionId = championId,
				MissionId = missionId,
				AsTutorial = isTutorial
			};

			Client.SendMessage<StartMissionSuccess, StartMissionFail>(request, (sender, message) =>
			{
				succeed(message);
			}, (sender, message) =>
			{
				failed(message);
			});
		}

		public void Finish(MissionModel mission, MissionResult result, System.Action<FinishMissionSuccess> succeed, System.Action<FinishMissionFail> failed)
		{
			// IsCompleted is filled from result.IsVictory, so a mission that is not won is
			// reported as not completed.
			var request = new FinishMission
			{
				AttemptId = mission.AttemptId,
				MissionId = mission.MissionId,
				KilledGuardians = result.KilledGuardians,
				EnemyChampionHpLeft = result.EnemyChampionHpLeft,
				IsCompleted = result.IsVictory,
				ManuallyStopped = result.ManuallyStopped
			};

			Client.SendMessage<FinishMissionSuccess, FinishMissionFail>(request, (sender, message) =>
			{
				succeed(message);
			}, (sender, message) =>
			{
				failed(message);
			});
		}
	}

	public abstract class NetworkProxy : System.IDisposable
	{
		protected MotorClient Client { get; private set; }

		protected NetworkProxy(MotorClient client)
		{
			this.Client = client;
		}

		public void Dispose()
		{
			Client = null;
		}
	}
}
