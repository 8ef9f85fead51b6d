using System;
using Motor.Protocol.Messages;

namespace Motor.Client.Network.Event
{
	/// <summary>
	/// Arguments for the <see cref="MotorClient.MessageReceived"/> event.
	/// </summary>
	public class SessionMessageEvent : EventArgs
	{
		/// <summary>
		/// Pairs the received header with its message so handlers can read the correlation id.
		/// </summary>
		public SessionMessageEvent(MessageHeader header, IMessage message)
		{
			Header = header;
			Message = message;
		}

		/// <summary>
		/// Gets the header of the message.
		/// </summary>
		public MessageHeader Header { get; private set; }

		/// <summary>
		/// Gets the serialized message.
		/// </summary>
		public IMessage Message { get; private set; }
	}
}
