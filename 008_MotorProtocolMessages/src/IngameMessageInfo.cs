/*
 * Abstract base for in-game messages keyed by MessageId. ClanPromoteMessageInfo is its one
 * registered subtype.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;
    using Shared;

    [ProtoContract]
    [ProtoInclude(18724, typeof(ClanPromoteMessageInfo))]
    public abstract class IngameMessageInfo
    {
        [ProtoMember(1)]
        public ObjectId MessageId { get; set; }
    }
}
