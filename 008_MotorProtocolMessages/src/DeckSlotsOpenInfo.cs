/*
 * Four integers in two Level/Count pairs, one pair for unit slots and one for spell slots.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class DeckSlotsOpenInfo
    {
        [ProtoMember(1)]
        public int UnitSlotOpensLevel { get; set; }

        [ProtoMember(2)]
        public int UnitSlotOpensCount { get; set; }

        [ProtoMember(3)]
        public int SpellSlotOpensLevel { get; set; }

        [ProtoMember(4)]
        public int SpellSlotOpensCount { get; set; }
    }
}
