/*
 * Unit attack kinds: Slash 0, Range 1 and Bash 2, in order.
 */
namespace Motor.Shared.Enums
{
	public enum UnitAttackType {
        Slash,
		Range,
        Bash
    }
}
