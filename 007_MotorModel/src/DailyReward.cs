using System.Collections.Generic;

namespace Motor.Model
{
    /// <summary>
    /// Daily reward cycle for players from FromLevel to ToLevel, both included.
    /// </summary>
    public class DailyReward
    {
        public int FromLevel { get; set; }
        public int ToLevel { get; set; }
        public List<DailyRewardItem> RewardItems { get; set; }
    }
}
