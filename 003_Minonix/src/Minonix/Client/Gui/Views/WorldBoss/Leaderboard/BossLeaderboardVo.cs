/*
 * Plain row data for the top-players leaderboard, fulfilling ILeaderboardVo. The row views read
 * all of it except Gems.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Leaderboard
{
    using Screens.Models;

    public class BossLeaderboardVo : ILeaderboardVo
    {
        public string Identifier { get; set; }
        public int Position { get; set; }
        public bool IsUser { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public int Score { get; set; }
        public int Gems { get; set; } 
    }
    
}
