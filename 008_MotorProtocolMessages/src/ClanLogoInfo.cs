/*
 * Clan logo held as three integers: Shield, Icon and Color. No range is enforced here.
 */
namespace Motor.Protocol.Messages
{
    using ProtoBuf;

    [ProtoContract]
    public class ClanLogoInfo
    {
        [ProtoMember(1)]
        public int Shield { get; set; }

        [ProtoMember(2)]
        public int Icon { get; set; }

        [ProtoMember(3)]
        public int Color { get; set; }
    }
}
