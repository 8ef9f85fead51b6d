using ProtoBuf;

namespace Motor.Protocol.Messages
{
	/// <summary>
	/// Base of every protocol message; each message overrides Id and Name with its own values.
	/// </summary>
	[ProtoContract]
	public abstract class Message : IMessage
	{
		public abstract int Id { get; }

		public abstract string Name { get; }
	}
}
