/*
 * Seven result codes for a device-binding attempt, implicitly numbered 0 to 6.
 */
namespace Minonix.Common.Types
{
	public enum BindDeviceResultType
	{
		NewId,
        
		Success, 
        
		AlreadyHasAndroidAccaunt,
 
		AlreadyHasIOsAccount,

		IdExpired,

		WrongId,

		AlreadyBindedToAllPlatfoms
	}
}
