/*
 * Unit card item that adds Evolve, Level, Atk, Hp and Rvv integers. UnitChanceGameItem repeats
 * these same five member numbers.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class UnitGameItem : CardGameItem
    {
        [ProtoMember(1)]
        public int Evolve { get; set; }

        [ProtoMember(2)]
        public int Level { get; set; }

        [ProtoMember(3)]
        public int Atk { get; set; }

        [ProtoMember(4)]
        public int Hp { get; set; }
        
        [ProtoMember(5)]
        public int Rvv { get; set; }
    }
}
