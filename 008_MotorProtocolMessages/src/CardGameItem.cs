/*
 * Abstract card item under GameItem. When reading, protobuf-net picks the concrete card type from
 * whichever include tag is present, so each concrete card type must be registered on its direct
 * base. The chance types are registered one level down.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    [ProtoInclude(29333, typeof(CardChanceGameItem))]
    [ProtoInclude(5550, typeof(ChampionGameItem))]
    [ProtoInclude(15299, typeof(UnitGameItem))]
    [ProtoInclude(19797, typeof(SpellGameItem))]
    [ProtoInclude(1172, typeof(ArtifactGameItem))]
    public abstract class CardGameItem : GameItem
    {
        [ProtoMember(1)]
        public int Id { get; set; }
    }
}
