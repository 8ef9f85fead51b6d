/*
 * Abstract resource item that adds Amount, Bonus and MaxAmount integers to Weight. Its four
 * concrete kinds are registered here under fixed include tags, which must never change or repeat.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    [ProtoInclude(12577, typeof(CoinsGameItem))]
    [ProtoInclude(25193, typeof(GemsGameItem))]
    [ProtoInclude(26990, typeof(DustGameItem))]
    [ProtoInclude(26505, typeof(EnergyGameItem))]
    public abstract class ResourceGameItem : GameItem
    {
        [ProtoMember(1)]
        public int Amount { get; set; }

        [ProtoMember(2)]
        public int Bonus { get; set; }

        [ProtoMember(3)]
        public int MaxAmount { get; set; }
    }
}
