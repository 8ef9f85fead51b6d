namespace Minonix.Network.Models
{
	/// <summary>
	/// Settings of a client connection: receive buffer, session key and frame options.
	/// </summary>
	public class ClientConfig
	{
		public int ReceiveBufferSize { get; set; }

		public string Key { get; set; }

		public bool Compression { get; set; }

		public bool Encryption { get; set; }
	}
}
