/*
 * Where a spell card sits: Deck 0, Hand 1, Discard 2.
 */
namespace Motor.Shared.Enums {
	public enum SpellPosition {
		Deck,
		Hand,
		Discard
	}
}
