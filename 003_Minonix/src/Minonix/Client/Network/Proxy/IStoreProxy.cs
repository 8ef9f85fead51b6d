/*
 * Disposable proxy for store purchases of items, energy, dust and artifacts, each reporting
 * through a success and a failure callback.
 */
namespace Minonix.Client.Network.Proxy
{
	#region Imports
	using System;
	using Motor.Protocol.Messages;

	#endregion

	public interface IStoreProxy : IDisposable
	{
		void BuyItem(int id, Action<BuyItemSuccess> succeed, Action<BuyItemFail> failed);

		/// <summary>
		/// Answers with a GetEnergyCostSuccess and is separate from the BuyEnergy purchase call.
		/// </summary>
		void SelectEnergyForBuy(int amount, Action<GetEnergyCostSuccess> succeed, Action<GetEnergyCostFail> failed);

		void BuyEnergy(int amoaunt, Action<BuyEnergySuccess> succeed, Action<BuyEnergyFail> failed);

		void BuyDust(int amount, Action<BuyDustSuccess> succeed, Action<BuyDustFail> failed);

		void BuyArtifact(int id, int amount, Action<BuyArtifactSuccess> succeed, Action<BuyArtifactFail> failed);
	}
}
