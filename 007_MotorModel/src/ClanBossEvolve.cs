/*
 * Holds one stage of a clan boss: combat stats, skills, a per-colour multiplier map, and the
 * rewards for attacking it or defeating it.
 */
using System.Collections.Generic;
using Motor.Model.Boss;
using Motor.Shared.Enums;

namespace Motor.Model
{
    public class ClanBossEvolve
    {
        public int Order { get; set; }

        public string Name { get; set; }
        public int CriticalHit { get; set; }
        public bool IsRangeAttack { get; set; }
        public int Hp { get; set; }
        public int Atk { get; set; }
        public List<UnitSkill> Skills { get; set; }
        /// <summary>
        /// Keyed by colour, so reading a colour that has no entry through the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<ColorType, int> ColorMultipliers { get; set; }
        public List<AttackReward> AttackRewards { get; set; }
        public List<DefeatReward> DefeatRewards { get; set; }
    }
}
