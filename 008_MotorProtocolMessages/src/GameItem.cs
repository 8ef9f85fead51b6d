/*
 * Root of the item hierarchy. Every item carries Weight, and concrete types are resolved through
 * the two include tags registered here.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    [ProtoInclude(14128, typeof(ResourceGameItem))]
    [ProtoInclude(19744, typeof(CardGameItem))]
    public abstract class GameItem
    {
        [ProtoMember(1)]
        public int Weight { get; set; }
    }
}
