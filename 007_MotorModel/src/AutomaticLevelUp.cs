/*
 * Describes one reward given on level-up: its type, amount and evolve value, plus an optional
 * stats or currency payload.
 */
using Motor.Shared.Enums;

namespace Motor.Model
{
    public class AutomaticLevelUp
    {
        public ChampionLevelUpAutomaticRewardType RewardType { get; set; }
        public int Amount { get; set; }
        public int Evolve { get; set; }

        /// <summary>
        /// For StatsIncrement reward type
        /// </summary>
        public ChampionStats Stats { get; set; }

        public Currency Currency { get; set; }
    }
}
