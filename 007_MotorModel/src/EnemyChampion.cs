/*
 * Sets up an enemy champion for a wave or a tutorial bot: base id, stats, evolve, skill ids and a
 * flag for whether it is a unit.
 */
using System.Collections.Generic;
using Motor.Protocol.Messages;

namespace Motor.Model
{
    public class EnemyChampion
    {
        public int BaseId { get; set; }
        public UserStatsInfo Stats { get; set; }
        public bool IsUnit { get; set; }
        public int Evolve { get; set; }
        public List<int> SkillIds { get; set; }
    }
}
