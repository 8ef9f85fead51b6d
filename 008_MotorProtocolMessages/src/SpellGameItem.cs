/*
 * Spell card item that adds an Evolve integer to the inherited card Id.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class SpellGameItem : CardGameItem
    {
        [ProtoMember(1)]
        public int Evolve { get; set; }
    }
}
