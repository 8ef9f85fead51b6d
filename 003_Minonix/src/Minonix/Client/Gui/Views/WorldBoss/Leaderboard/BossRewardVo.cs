/*
 * Row data for the rewards tab, read by RewardsItem. It carries the league's minimum total damage
 * and a gems reward that may be null.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Leaderboard
{
    using Screens.Models;
    using Motor.Protocol.Messages;

    public class BossRewardVo : ILeaderboardVo
    {
        public string Identifier { get; set; }

        public int LeagueId { get; set; }

        public int Position { get; set; }

        public bool IsUser { get; set; }

        public string Name { get; set; }

        public int Level { get; set; }

        public int Score { get; set; }

        /// <summary>
        /// Shown by RewardsItem in its rank text field, in place of a score.
        /// </summary>
        public int MinTotalDamage { get; set; }

        public GemsGameItem Reward { get; set; }
    }
}
