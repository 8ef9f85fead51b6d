using System.Collections.Generic;

namespace Motor.Model.Boss
{
    /// <summary>
    /// Chests of one league, each won from its MinDamage up in one attack on the boss.
    /// </summary>
    public class AttackReward
    {
        public int Id { get; set; }
        public string Identifier { get; set; }
        public List<AttackRewardChest> Chests { get; set; }
    }
}
