using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Motor.Client.Network
{
	public class HostAddressResolver
	{
		/// <summary>
		/// Gets the <see cref="IPAddress"/> of the first found ip version for the given host.
		/// </summary>
		/// <param name="host">The host to check.</param>
		/// <returns>The host address <see cref="IPAddress"/>.</returns>
		public static IPAddress GetHostAddress(string host)
		{
			// Returns the first usable address in resolver order, skipping the unspecified and none
			// addresses; yields null when every address is one of those.
			return Dns.GetHostAddresses(host)
				.FirstOrDefault(x => (x.AddressFamily == AddressFamily.InterNetwork && !x.Equals(IPAddress.None) && !x.Equals(IPAddress.Any)) // IP version 4
				                     || x.AddressFamily == AddressFamily.InterNetworkV6 && !x.Equals(IPAddress.IPv6None) && !x.Equals(IPAddress.IPv6Any)); // IP version 6
		}
	}
}
