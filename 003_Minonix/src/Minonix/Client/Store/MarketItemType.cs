/*
 * Market item types Coins, Dust and Gems, valued from zero in order.
 */
namespace Minonix.Client.Store
{
	public enum MarketItemType
	{
		Coins,
		Dust,
		Gems
	}
}
