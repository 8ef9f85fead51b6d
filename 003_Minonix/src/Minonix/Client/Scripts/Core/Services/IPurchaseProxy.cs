/*
 * Chooses a CommonPack for an item type, count and gem balance. Energy purchase data returns as
 * two ints.
 */
namespace Minonix.Client.Scripts.Core.Services
{
	using Minonix.Client.Store;
	using Motor.Model;
	using System;

	public interface IPurchaseProxy
	{
		CommonPack GetProductForBuy(MarketItemType type, long count, int userGemsCount);

		void GetEnergyForBuy(int count, Action<int, int> onComplete);
	}
}
