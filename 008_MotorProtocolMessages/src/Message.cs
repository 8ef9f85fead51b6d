using ProtoBuf;

namespace Motor.Protocol.Messages
{
	/// <summary>
	/// Base of every protocol message; each message overrides Id and Name with its own values. The
	/// messages that a PvP history (a list of messages) holds are its known sub-types.
	/// </summary>
	[ProtoContract]
	[ProtoInclude(1, typeof(PvpActorChanged))]
	[ProtoInclude(2, typeof(PvpMatchStones))]
	[ProtoInclude(3, typeof(PvpCastEntity))]
	[ProtoInclude(4, typeof(PvpTargetEffect))]
	public abstract class Message : IMessage
	{
		public abstract int Id { get; }

		public abstract string Name { get; }
	}
}
