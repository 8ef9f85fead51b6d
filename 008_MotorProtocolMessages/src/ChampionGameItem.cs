/*
 * Adds no fields; only the include tag registered on CardGameItem identifies it.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class ChampionGameItem : CardGameItem {}
}
