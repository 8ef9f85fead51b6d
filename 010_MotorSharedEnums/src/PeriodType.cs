/*
 * Period kinds with explicit values: Gametime 0 and Calendar 1.
 */
namespace Motor.Shared.Enums
{
	public enum PeriodType
	{
		Gametime = 0,
		Calendar = 1
	}
}
