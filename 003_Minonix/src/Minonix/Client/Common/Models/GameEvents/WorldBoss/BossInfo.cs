/*
 * Tracks a player's state against one boss: best and total damage, last attack time, and the
 * champions, units and spells already used. The protocol constructor replaces null used lists with
 * empty ones, so ClearUsedArmy can clear them directly. UpdateUsedArmy resets the used army once
 * the daily refresh after the last attack has passed.
 */
using System;
using System.Collections.Generic;
using Motor.Shared;

namespace Minonix.Client.Common.Models.GameEvents.WorldBoss
{
	public class BossInfo
	{
		public BossInfo(ObjectId bossId)
		{
			BossId = bossId;
			MaxDamage = 0;
			TotalDamage = 0;
            UsedChampions = new List<int>();
            UsedUnits = new List<ObjectId>();
            UsedSpells = new List<ObjectId>();
		}

		public BossInfo(Motor.Protocol.Messages.BossInfo bossInfo)
		{
			BossId = bossInfo.BossId;
			MaxDamage = bossInfo.MaxDamage;
			TotalDamage = bossInfo.TotalDamage;
            AttackTimestamp = bossInfo.AttackTimestamp;
			UsedChampions = bossInfo.UsedChampions ?? new List<int>();
			UsedUnits = bossInfo.UsedUnits ?? new List<ObjectId>();
			UsedSpells = bossInfo.UsedSpells ?? new List<ObjectId>();
		}

        public ObjectId BossId { get; set; }
        public int MaxDamage { get; set; }
        public int TotalDamage { get; set; }
        public DateTime AttackTimestamp { get; set; }
        public List<int> UsedChampions { get; set; }
        public List<ObjectId> UsedUnits { get; set; }
        public List<ObjectId> UsedSpells { get; set; }

        /// <summary>
        /// Returns true only when it clears the army. For example, a last attack at 10:00 with a
        /// 04:00 offset keeps the army used until 04:00 the next day, and a call at that exact
        /// moment still returns false.
        /// </summary>
        public bool UpdateUsedArmy(DateTime currentTime, TimeSpan offset)
        {
            DateTime lastAttackTime = AttackTimestamp;

            int addDay = 1;

            if (lastAttackTime.TimeOfDay <= offset)
            {
                addDay = 0;
            }

            DateTime nextRefreshTime = lastAttackTime.AddDays(addDay).Date.Add(offset);

            if (currentTime <= nextRefreshTime)
                return false;

            ClearUsedArmy();
            return true;
        }

        public void ClearUsedArmy()
        {
            UsedChampions.Clear();
            UsedUnits.Clear();
            UsedSpells.Clear();
        }
	}
}
