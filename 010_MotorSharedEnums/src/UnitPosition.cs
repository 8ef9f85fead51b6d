/*
 * Unit positions in declared order: Deck 0 through Discard 5.
 */
namespace Motor.Shared.Enums
{
	public enum UnitPosition { Deck, Hand, Bottom, Middle, Top, Discard }
}
