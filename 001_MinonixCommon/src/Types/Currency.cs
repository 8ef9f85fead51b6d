/*
 * Two currencies, Coins at 0 and Gems at 1, so the default is Coins.
 */
namespace Minonix.Common.Types
{
	public enum Currency
	{
		Coins,

		Gems,

	}
}
