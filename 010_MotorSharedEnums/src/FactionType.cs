/*
 * Faction kinds from None (0) to Deck (5), with All set apart at 100.
 */
namespace Motor.Shared.Enums {
	public enum FactionType {
		None,
		Red,
		Green,
		Blue,
		Yellow,
		Deck,
		All = 100
	}
}
