/*
 * Two goal states: Achieved at 0 and Completed at 1.
 */
namespace Minonix.Common.Types
{
	public enum GoalStatusType
    {
		Achieved,

		Completed
	}
}
