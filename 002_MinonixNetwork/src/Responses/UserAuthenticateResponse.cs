/*
 * Carries an access status and a session id string under the UserAuthenticate code.
 */
using Indigo.Network.Shared.Types;

namespace Minonix.Network.Responses {
	public class UserAuthenticateResponse : ResponseBase {
		public override int Event
		{
			get {
				return Events.UserAuthenticate;
			}
		}

		public UserAccessStatus UserAccessStatus { get; set; }

		public string SessionId { get; set; }
	}
}
