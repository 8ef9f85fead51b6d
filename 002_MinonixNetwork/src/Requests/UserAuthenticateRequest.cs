/*
 * Carries login, device, platform, version, locale and token fields under the UserAuthenticate
 * code; UserAuthenticateResponse answers with an access status and a session id.
 */
using Minonix.Common.Types;
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.UserAuthenticate)]
	public class UserAuthenticateRequest : IRequest {
		public int Event {
			get {
				return Events.UserAuthenticate;
			}
		}

		public string LoginId { get; set; }
		public string DeviceId { get; set; }
		public string DeviceType { get; set; }
		/// <summary>
		/// PlatformType is an enum value while every other field is a string, so only this field
		/// can be left at its enum default rather than null.
		/// </summary>
		public PlatformType PlatformType { get; set; }
		public string Token { get; set; }
		public string PlatformVersion { get; set; }
		public string ClientVersion { get; set; }
		public string DeviceLocale { get; set; }
		public string ClientRevision { get; set; }
		public string AdId { get; set; }
	}
}
