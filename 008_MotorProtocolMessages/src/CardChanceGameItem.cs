/*
 * Abstract chance card item, reached on the wire through CardGameItem's include tag. Its four
 * concrete subtypes are registered here under distinct tags, which must stay fixed so that stored
 * or in-flight data still deserializes.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    [ProtoInclude(32637, typeof(ChampionChanceGameItem))]
    [ProtoInclude(26190, typeof(UnitChanceGameItem))]
    [ProtoInclude(7155, typeof(SpellChanceGameItem))]
    [ProtoInclude(15963, typeof(ArtifactChanceGameItem))]
    public abstract class CardChanceGameItem : CardGameItem
    {
        /// <summary>
        /// Members 1–4 don't collide with the include tags above or with the base members numbered
        /// 1, because each level of the hierarchy is serialized as its own nested message.
        /// </summary>
        [ProtoMember(1)]
        public int ChanceFrom { get; set; }

        [ProtoMember(2)]
        public int ChanceTo { get; set; }
        
        [ProtoMember(3)]
        public int FragmentsFrom { get; set; }

        [ProtoMember(4)]
        public int FragmentsTo { get; set; }
    }
}
