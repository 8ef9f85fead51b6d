/*
 * Unit target kinds: None 0, Guardian 1, Champion 2, All 100.
 */
namespace Motor.Shared.Enums
{
	public enum UnitTargetType {
		None,
		Guardian,
		Champion,
		All = 100
	}
}
