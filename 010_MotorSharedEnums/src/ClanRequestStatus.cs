/*
 * States of a clan join request; Active is 0, the default value.
 */
namespace Motor.Shared.Enums
{
	public enum ClanRequestStatus
	{
		Active,
		Accepted,
		Rejected,
	}
}
