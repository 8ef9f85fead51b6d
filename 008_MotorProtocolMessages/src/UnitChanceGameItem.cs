/*
 * Unit chance item that adds Evolve, Level, Atk, Hp and Rvv integers. These mirror UnitGameItem's
 * numbering but sit under CardChanceGameItem.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class UnitChanceGameItem : CardChanceGameItem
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
