/*
 * Gift reward identified by Id that grants coin, dust and energy amounts; any amount left unset
 * reads back as zero.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;
    using Shared;

    [ProtoContract]
    public class GiftReward
    {
        [ProtoMember(1)]
        public ObjectId Id { get; set; }

        [ProtoMember(2)]
        public int Coins { get; set; }

        [ProtoMember(3)]
        public int Dust { get; set; }

        [ProtoMember(4)]
        public int Energy { get; set; }
    }
}
