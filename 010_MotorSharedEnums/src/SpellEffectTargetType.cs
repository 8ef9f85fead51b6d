/*
 * What a spell effect targets; None is 0 and Mana is 4.
 */
namespace Motor.Shared.Enums
{
	public enum SpellEffectTargetType
	{
		None,
		Units,
		Spells,
		Stones,
		Mana
	}
}
