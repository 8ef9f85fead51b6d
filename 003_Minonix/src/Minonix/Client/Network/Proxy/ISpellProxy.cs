/*
 * Disposable proxy that evolves a spell or queries its evolution cost. Both calls are keyed by the
 * spell's ObjectId and take success and failure callbacks.
 */
namespace Minonix.Client.Network.Proxy
{
	#region Imports
	using System;
	using Motor.Protocol.Messages;
	using Motor.Shared;

	#endregion

	public interface ISpellProxy : IDisposable
	{
		void Evolve(ObjectId spellId, Action<EvolveSpellSuccess> succeed, Action<EvolveSpellFail> failed);

		void GetEvolveCost(ObjectId spellId, Action<GetSpellEvolutionCostSuccess> succeed, Action<GetSpellEvolutionCostFail> failed);
	}
}
