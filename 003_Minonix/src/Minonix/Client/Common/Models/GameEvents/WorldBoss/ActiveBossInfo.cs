/*
 * Client copy of the protocol's active boss record: id, spawn time and death time.
 * WorldBossEventInfo derives the remaining percent and the respawn time from these times.
 */
using System;
using Motor.Shared;

namespace Minonix.Client.Common.Models.GameEvents.WorldBoss
{
    public class ActiveBossInfo
    {
        public ActiveBossInfo(Motor.Protocol.Messages.ActiveBossInfo activeBossInfo)
        {
            Id = activeBossInfo.Id;
            SpawnTime = activeBossInfo.SpawnTime;
            DeathTime = activeBossInfo.DeathTime;
        }

        public ObjectId Id { get; set; }
        public DateTime SpawnTime { get; set; }
        public DateTime DeathTime { get; set; }
    }
}
