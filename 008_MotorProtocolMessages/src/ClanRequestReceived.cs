/*
 * A pair of ObjectIds: the request's own Id and the CharacterId it refers to.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;
    using Shared;

    [ProtoContract]
    public class ClanRequestReceived
    {
        [ProtoMember(1)]
        public ObjectId Id { get; set; }

        [ProtoMember(2)]
        public ObjectId CharacterId { get; set; }
    }
}
