/*
 * Sign-in kinds GameCenter, GooglePlay, Guest and Facebook, valued 0 to 3.
 */
namespace Motor.Shared.Enums
{
	public enum AuthType
	{
		GameCenter,
		GooglePlay,
        Guest,
        Facebook,
	}
}
