/*
 * How a clan admits members: Opened, Closed or ByRequest, valued 0 to 2.
 */
namespace Motor.Shared.Enums
{
	public enum ClanEntry
	{
		Opened,
		Closed,
		ByRequest,
	}
}
