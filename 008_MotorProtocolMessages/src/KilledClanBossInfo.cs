/*
 * Record of a killed clan boss: its BossId and the DateTime stored in TimeStamp.
 */
namespace Motor.Protocol.Messages
{
    using System;
    using ProtoBuf;

    [ProtoContract]
    public class KilledClanBossInfo
    {
        [ProtoMember(1)]
        public int BossId { get; set; }

        [ProtoMember(2)]
        public DateTime TimeStamp { get; set; }
    }
}
