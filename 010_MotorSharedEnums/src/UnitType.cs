/*
 * Unit kinds: Regular is 0 and the default, EnemyOnly is 1.
 */
namespace Motor.Shared.Enums
{
	public enum UnitType {
		Regular,
		EnemyOnly
	}
}
