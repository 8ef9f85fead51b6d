/*
 * Mutable display state for one clan boss: its stats, remaining HP, list state, whether it can be
 * opened, its attacker and its kill time.
 */
using System;
using Minonix.Client.Common.Models;
using Motor.Shared;

namespace Common.Models.Clans
{
    public class ClanBossModel
    {
        public ClanGameChampion ClanBoss { get; set; }
        public int CurrentHp { get; set; }
        public ClanBossModelType ClanBossModelType { get; set; }
        public bool CanOpen { get; set; }
        public ObjectId AttackingCharacterId { get; set; }
        public DateTime KilledTime { get; set; }
    }
}
