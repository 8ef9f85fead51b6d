/*
 * Reward that adds an Identifier string to the inherited id and items.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class PromoRewardInfo : RewardInfo
    {
        [ProtoMember(1)]
        public string Identifier { get; set; }
    }
}
