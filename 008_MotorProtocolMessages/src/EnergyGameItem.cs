/*
 * Resource item with no fields of its own; ResourceGameItem's include tag identifies it.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class EnergyGameItem : ResourceGameItem {}
}
