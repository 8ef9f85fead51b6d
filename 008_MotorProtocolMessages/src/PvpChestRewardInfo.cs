/*
 * Standalone chest reward, not a RewardInfo subtype. It holds chest, coin, dust and gem integers
 * and nested unit and spell results, which may be null.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class PvpChestRewardInfo
    {
        [ProtoMember(1)]
        public int ChestId { get; set; }

        [ProtoMember(2)]
        public int Coins { get; set; }

        [ProtoMember(3)]
        public int Dust { get; set; }

        [ProtoMember(4)]
        public int Gems { get; set; }

        [ProtoMember(5)]
        public UnitAddedResult Unit { get; set; }

        [ProtoMember(6)]
        public SpellAddedResult Spell { get; set; }
    }
}
