/*
 * In-game message that carries a ClanRights value alongside the inherited MessageId.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;
    using Shared.Enums;

    [ProtoContract]
    public class ClanPromoteMessageInfo : IngameMessageInfo
    {
        [ProtoMember(1)]
        public ClanRights Rights { get; set; }
    }
}
