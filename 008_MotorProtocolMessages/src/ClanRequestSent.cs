/*
 * Request named by its Id, with a target ClanId and a ClanRequestStatus; an unset Status reads
 * back as that enum's zero value.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;
    using Shared;
    using Shared.Enums;

    [ProtoContract]
    public class ClanRequestSent
    {
        [ProtoMember(1)]
        public ObjectId Id { get; set; }

        [ProtoMember(2)]
        public ObjectId ClanId { get; set; }

        [ProtoMember(3)]
        public ClanRequestStatus Status { get; set; }
    }
}
