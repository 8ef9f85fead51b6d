/*
 * Spell chance item that adds an Evolve integer to the inherited chance ranges.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class SpellChanceGameItem : CardChanceGameItem
    {
        [ProtoMember(1)]
        public int Evolve { get; set; }
    }
}
