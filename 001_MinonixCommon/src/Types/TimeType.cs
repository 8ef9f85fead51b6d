/*
 * Four time units, from Minutes at 0 to Months at 3.
 */
namespace Minonix.Common.Types
{
	public enum TimeType
	{
		Minutes,
		
		Hours,
		
		Days,
		
		Months
	}
}
