/*
 * Adds nothing to RewardInfo's id and item list; only its include tag identifies it.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class ClanArtifactRewardInfo : RewardInfo {}
}
