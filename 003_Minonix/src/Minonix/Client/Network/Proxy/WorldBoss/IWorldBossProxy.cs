/*
 * Disposable proxy that attacks the world boss with a champion id plus chosen unit and spell ids,
 * with success and failure callbacks.
 */
namespace Minonix.Client.Network.Proxy.WorldBoss
{
	#region Imports

	using System;
	using System.Collections.Generic;
	using Motor.Protocol.Messages;
	using Motor.Shared;

	#endregion

	public interface IWorldBossProxy : IDisposable
	{
		void AttackBoss(int championId, List<ObjectId> units, List<ObjectId> spells, 
		                Action<AttackBossSuccess> succeed, Action<AttackBossFail> failed);
	}
}
