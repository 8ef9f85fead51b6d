/*
 * Market kinds, numbered 0 to 5 from Gems through Personal.
 */
namespace Motor.Shared.Enums {
	public enum MarketType {
		Gems,
		Coins,
		Dust,
		Energy,
		Package,
        Personal,
	}
}
