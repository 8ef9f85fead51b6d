/*
 * Clan boss reward that adds boss, league, rank and total-damage integers to the inherited reward
 * id and item list.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class ClanBossRewardInfo : RewardInfo
    {
        [ProtoMember(1)]
        public int BossId { get; set; }

        [ProtoMember(2)]
        public int LeagueId { get; set; }

        [ProtoMember(3)]
        public int Rank { get; set; }
        
        [ProtoMember(4)]
        public int TotalDamage { get; set; }
    }
}
