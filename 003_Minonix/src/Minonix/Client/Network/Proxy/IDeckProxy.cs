/*
 * Updates a champion slot's deck, selects a champion and buys a champion slot. Each failure is
 * reported through a nested FailedReason or fail message, and the proxy is disposable.
 */
using System;
using Motor.Protocol.Messages;
using Motor.Protocol.Statistics;

namespace Minonix.Client.Network.Proxy
{
	public interface IDeckProxy : IDisposable
	{
		void Update(UserChampionSlot userChampionSlot, Action<UpdateDeckSuccess> succeed, Action<UpdateDeckFail> failed);

		/// <summary>
		/// oldChampionId is nullable, so null can be passed when no previous champion is being
		/// replaced.
		/// </summary>
		void SelectChampion(int newChampionId, int? oldChampionId, Action succeed, Action<SelectChampionFail.FailedReason> failed);

		/// <summary>
		/// Success returns the newly bought UserChampionSlot.
		/// </summary>
		void BuyChampionSlot(Action<UserChampionSlot> succeed, Action<BuyChampionSlotFail.FailedReason> failed);
	}
}
