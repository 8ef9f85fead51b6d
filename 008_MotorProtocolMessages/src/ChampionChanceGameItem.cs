/*
 * Adds no fields; only its include tag under CardChanceGameItem identifies it.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class ChampionChanceGameItem : CardChanceGameItem {}
}
