/*
 * Currencies: Coins is 0 and the default value, Gems is 1.
 */
namespace Motor.Shared.Enums
{
	public enum Currency
	{
		Coins,
        Gems
	}
}
