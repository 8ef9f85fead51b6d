using System;
using System.Xml.Serialization;

namespace Motor.Client.Network
{
	[Serializable]
	public class MotorClientConfig
	{
		/// <summary>
		/// Defaults: no encryption, a 4096 byte receive buffer and a 60 second receive timeout.
		/// </summary>
		public MotorClientConfig()
		{
			Encrypted = false;
			ReceiveBufferSize = 4096;
			ReceiveTimeout = TimeSpan.FromSeconds(60);
		}

		/// <summary>
		/// Gets or sets a value indicating whether this connection should use encryption. (default: false)
		/// </summary>
		/// <value>
		/// <c>true</c> if this connection uses encryption; otherwise, <c>false</c>.
		/// </value>
		[XmlElement]
		public bool Encrypted { get; set; }

		/// <summary>
		/// Size in bytes of the buffer used to receive incoming data.
		/// </summary>
		[XmlElement]
		public int ReceiveBufferSize { get; set; }

		[XmlElement]
		public TimeSpan ReceiveTimeout { get; set; }
	}
}
