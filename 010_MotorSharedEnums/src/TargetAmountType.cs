/*
 * How targets are chosen; None is 0, All stands apart at 100.
 */
namespace Motor.Shared.Enums
{
	public enum TargetAmountType
	{
		None, Selectable, Random, RandomWithoutMiss, RandomWithoutMissAndInvisible, All = 100
	}
}
