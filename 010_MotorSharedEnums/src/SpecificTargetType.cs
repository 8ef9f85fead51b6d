/*
 * Specific target kinds, None 0 through Self 6, in declared order.
 */
namespace Motor.Shared.Enums
{
	public enum SpecificTargetType
	{
		None,
		Top,
		Middle,
		Bottom,
		Infront,
		Initiator,
		Self
	}
}
