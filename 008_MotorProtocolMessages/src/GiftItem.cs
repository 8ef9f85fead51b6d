/*
 * Gift reference that holds only two ObjectIds: its own Id and the SenderId.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;
    using Shared;

    [ProtoContract]
    public class GiftItem
    {
        [ProtoMember(1)]
        public ObjectId Id { get; set; }

        [ProtoMember(2)]
        public ObjectId SenderId { get; set; }
    }
}
