/*
 * Target sides from None 0 to Ally 3, plus All at 100.
 */
namespace Motor.Shared.Enums
{
	public enum TargetSide
	{
		None,
		Enemy,
		Friend,
		Ally,
		All = 100
	}
}
