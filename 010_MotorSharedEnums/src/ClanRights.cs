/*
 * Clan ranks with values Member 0, Officer 1 and Leader 2.
 */
namespace Motor.Shared.Enums
{
	public enum ClanRights
	{
		Member,
		Officer,
		Leader,
	}
}
