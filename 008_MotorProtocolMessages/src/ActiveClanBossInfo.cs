/*
 * Protobuf-net contract for an active clan boss: the BossId, Evolve and CurrentHp integers, plus
 * the ObjectId stored in AttackingCharacterId.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;
    using Shared;

    [ProtoContract]
    public class ActiveClanBossInfo
    {
        [ProtoMember(1)]
        public int BossId { get; set; }

        [ProtoMember(2)]
        public int Evolve { get; set; }

        [ProtoMember(3)]
        public int CurrentHp { get; set; }

        [ProtoMember(4)]
        public ObjectId AttackingCharacterId { get; set; }
    }
}
