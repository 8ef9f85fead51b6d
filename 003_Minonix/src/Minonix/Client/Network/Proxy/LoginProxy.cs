/*
 * Builds and sends the profile-init and login requests from local user data, forwarding each
 * response message unchanged to the caller's callbacks. Login packs the character, ticket and
 * device details into a single message.
 */
using System;
using Minonix.Client.Core.Domain;
using Motor.Client.Network;
using Motor.Protocol.Messages;

namespace Minonix.Client.Network.Proxy
{
	public sealed class LoginProxy : NetworkProxy, ILoginProxy, IDisposable
	{
		public LoginProxy(MotorClient client) : base(client)
		{
		}

		/// <summary>
		/// InitUserProfile carries no fields; any data comes back in the success message.
		/// </summary>
		public void Init(Action<InitUserProfileSuccess> succeed, Action<InitUserProfileFail> failed)
		{
			InitUserProfile initUserProfileMessage = new InitUserProfile();

			Client.SendMessage<InitUserProfileSuccess, InitUserProfileFail>(initUserProfileMessage, (sender, message) => succeed(message), (sender, message) => failed(message));
		}

		/// <summary>
		/// Flattens IUserData and its DeviceData into the Login message, with DeviceModel sent as
		/// DeviceName. userData and DeviceData must be non-null because their members are read
		/// directly.
		/// </summary>
		public void Login(IUserData userData, Action<LoginSuccess> succeed, Action<LoginFail> failed)
		{
			Login loginMessage = new Login
			{
				CharacterId = userData.CharacterId,
				Ticket = userData.Ticket,
				PlatformVersion = userData.DeviceData.PlatformVersion,
				ClientVersion = userData.DeviceData.ClientVersion,
				DeviceId = userData.DeviceData.DeviceId,
				DeviceName = userData.DeviceData.DeviceModel,
				Timezone = userData.DeviceData.Timezone,
				Locale = userData.DeviceData.Locale,
				FbGameFriendsCount = userData.SocialGameFriendsCount,
				OneSignalPlayerId = userData.OneSignalPlayerId
			};

			Client.SendMessage<LoginSuccess, LoginFail>(loginMessage, (sender, message) => succeed(message), (sender, message) => failed(message));
		}
	}
}
