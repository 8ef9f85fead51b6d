using Motor.Protocol.Messages;

namespace Motor.Protocol.IO
{
	/// <summary>
	/// One received message with the header it came with.
	/// </summary>
	public class MessageData
	{
		public MessageData(MessageHeader header, IMessage message)
		{
			Header = header;
			Message = message;
		}

		public MessageHeader Header { get; private set; }

		public IMessage Message { get; private set; }
	}
}
