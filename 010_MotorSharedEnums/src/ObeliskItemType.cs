/*
 * Obelisk item kinds: Unit is 0 and the default, Spell is 1.
 */
namespace Motor.Shared.Enums {
	public enum ObeliskItemType {
		Unit,
		Spell
	}
}
