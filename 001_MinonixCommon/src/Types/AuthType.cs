/*
 * Enum of three sign-in kinds: GameCenter, GooglePlus or Guest.
 */
namespace Minonix.Common.Types
{
	public enum AuthType
	{
		GameCenter,

		GooglePlus,

		Guest
	}
}
