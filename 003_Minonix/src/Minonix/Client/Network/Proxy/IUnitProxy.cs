/*
 * Disposable proxy for upgrading, evolving and querying upgrade info of units by ObjectId, with
 * success and failure callbacks.
 */
namespace Minonix.Client.Network.Proxy
{
	#region Imports
	using System;
	using Motor.Protocol.Messages;
	using Motor.Shared;

	#endregion

	public interface IUnitProxy : IDisposable
	{
		void Upgrade(ObjectId id, Action<UpgradeUnitSuccess> succeed, Action<UpgradeUnitFail> failed);

		void Evolve(ObjectId id, Action<EvolveUnitSuccess> succeed, Action<EvolveUnitFail> failed);

		/// <summary>
		/// Takes no id, and on failure passes only the FailedReason enum rather than a whole
		/// failure message.
		/// </summary>
		void EvolveTutorialUnit(Action<UnitAddedResult> succeed, Action<EvolveTutorialUnitFail.FailedReason> failed);

		void GetNextLevel(ObjectId id, Action<GetUnitUpgradeInfoSuccess> succeed, Action<GetUnitUpgradeInfoFail> failed);

		void GetNextEvolve(ObjectId id, Action<GetUnitUpgradeInfoSuccess> succeed, Action<GetUnitUpgradeInfoFail> failed);
	}
}
