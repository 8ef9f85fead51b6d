/*
 * Artifact chance item that adds an Amount integer to the inherited chance fields.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class ArtifactChanceGameItem : CardChanceGameItem
    {
        [ProtoMember(1)]
        public int Amount { get; set; }
    }
}
