/*
 * Abstract reward base holding a RewardId and a polymorphic item list. Four reward kinds are
 * registered through fixed include tags.
 */
namespace Motor.Protocol.Messages
{
    using System.Collections.Generic;
    using ProtoBuf;
    using Shared;

    [ProtoContract]
    [ProtoInclude(21129, typeof(PromoRewardInfo))]
    [ProtoInclude(30562, typeof(WorldBossRewardInfo))]
    [ProtoInclude(228, typeof(ClanBossRewardInfo))]
    [ProtoInclude(29301, typeof(ClanArtifactRewardInfo))]
    public abstract class RewardInfo
    {
        [ProtoMember(1)]
        public ObjectId RewardId { get; set; }

        /// <summary>
        /// The list is typed as the abstract GameItem, so each element keeps its concrete type
        /// through the include chain. An empty list isn't written, so it reads back as null.
        /// </summary>
        [ProtoMember(2)]
        public List<GameItem> Items { get; set; }
    }
}
