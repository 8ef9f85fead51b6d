/*
 * Holds one enemy wave of a mission. It records the wave's order, a bot behaviour id, AI limits
 * and special stone chances, along with the enemy units, spells and champion it fields. It is data
 * only.
 */
using System.Collections.Generic;
using Motor.Protocol.Messages;

namespace Motor.Model
{
    public class BattleWave
    {
        public int Id { get; set; }
        public int MissionId { get; set; }
        public int Order { get; set; }
        public int BotBehaviorId { get; set; }
        public AISettings AISettings { get; set; }
        public SpecialStoneChances SpecialStoneChances { get; set; }
        public List<EnemyUnit> Units { get; set; }
        public List<EnemySpell> Spells { get; set; }
        public EnemyChampion Champion { get; set; }
    }
}
