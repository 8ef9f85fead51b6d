using System.Collections.Generic;

namespace Motor.Model
{
    /// <summary>
    /// One mission of a quest with its enemy waves; Order sets its position in the quest.
    /// </summary>
    public class Mission
    {
        public int Id { get; set; }
        public int Order { get; set; }
        public int QuestId { get; set; }
        public int EnergyCost { get; set; }
        public List<BattleWave> Waves { get; set; }
        /// <summary>
        /// Paid on the first win; SecondReward on later wins.
        /// </summary>
        public MissionReward FirstReward { get; set; }
        public MissionReward SecondReward { get; set; }
        /// <summary>
        /// Marker position on the quest map.
        /// </summary>
        public int X { get; set; }
        public int Y { get; set; }
    }
}
