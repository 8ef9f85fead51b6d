/*
 * Client platforms; Unknown is 0, the default when none is set.
 */
namespace Motor.Shared.Enums
{
	public enum Platform
	{
		Unknown,
		Windows,
		Macos,
		Web,
		Android,
		Ios,
		Amazon,
	}
}
