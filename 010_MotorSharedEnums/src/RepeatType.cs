/*
 * Repeat conditions, numbered None 0, Bought 1, Skipped 2 and Any 3.
 */
namespace Motor.Shared.Enums
{
	public enum RepeatType {None, Bought, Skipped, Any}
}
