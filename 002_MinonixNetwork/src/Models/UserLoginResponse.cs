/*
 * Login reply: where to connect, guest id and token, progress flag, assets URL, language settings,
 * status code and new-version URL.
 */
namespace Minonix.Network.Models
{
	public class UserLoginResponse
	{
		public ServerConnectionSettings ConnectionSettings { get; set; }
		public string GuestId { get; set; }
		public string Token { get; set; }
		public bool HasProgress { get; set; }
		public string AssetsUrl { get; set; }
		public string LangUi { get; set; }
		public string Lang { get; set; }
		public ResponseStatusCode Status { get; set; }
		public string NewVersionUrl { get; set; }
	}
}
