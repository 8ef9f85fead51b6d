/*
 * Host name and port of a server to connect to.
 */
namespace Minonix.Network.Models
{
	public class ServerConnectionSettings
	{
		public string Host { get; set; }

		public int Port { get; set; }
	}
}
