/*
 * Maps a build PlatformType to the protocol Platform. Android, Amazon and iOS map one to one, and
 * any other value falls back to Windows.
 */
using Com.Client.Common.Build;
using Motor.Shared.Enums;

namespace Minonix.Client.Network.Proxy.Extensions
{
	public static class AuthenticationExtensions
	{
		public static Platform ToPlatform(this PlatformType platform)
		{
			return platform switch
			{
				PlatformType.Android => Platform.Android,
				PlatformType.Amazon => Platform.Amazon,
				PlatformType.iOS => Platform.Ios,
				_ => Platform.Windows,
			};
		}
	}
}
