/*
 * World boss reward that adds LeagueId, Rank and TotalDamage to RewardInfo. Unlike
 * ClanBossRewardInfo, it has no BossId.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class WorldBossRewardInfo : RewardInfo
    {
        [ProtoMember(1)]
        public int LeagueId { get; set; }

        [ProtoMember(2)]
        public int Rank { get; set; }

        [ProtoMember(3)]
        public int TotalDamage { get; set; }
    }
}
