/*
 * Abstract model exposing one settable authentication URL string; its protected constructor allows
 * only subclasses to be instantiated.
 */
namespace Assets.Scripts.Network.Models {
	public abstract class AuthData {
		protected AuthData() {
		}

		public string AuthenticationUrl { get; set; }
	}
}
