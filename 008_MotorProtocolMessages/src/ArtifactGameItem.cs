/*
 * Artifact card item that adds an Amount integer to the inherited card Id.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class ArtifactGameItem : CardGameItem
    {
        [ProtoMember(1)]
        public int Amount { get; set; }
    }
}
