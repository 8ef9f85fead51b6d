/*
 * Data holder for one leaderboard row. The second constructor copies a protocol LeaderboardItem
 * into it and marks the row as having no league splitter.
 */
using Minonix.Client.Gui.Views.Screens.Models;
using Motor.Protocol.Statistics;
using Motor.Shared;

namespace Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard
{
    public class PvpLeaderboardVo : ILeaderboardVo
    {
        public PvpLeaderboardVo()
        {
        }

        public PvpLeaderboardVo(Motor.Protocol.Statistics.LeaderboardItem item)
        {
            Id = item.Id;
            Name = item.Name;
            Level = item.Level;
            Score = item.Score;
            // The server's Rank becomes Position; Identifier and IsUser keep their default values.
            Position = item.Rank;
            LeagueSpliterType = LeagueSpliterType.None;
        }

        public ObjectId Id { get; set; }
        public string Identifier { get; set; }
        public int Position { get; set; }
        public bool IsUser { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public int Score { get; set; }
        public LeagueSpliterType LeagueSpliterType { get; set; }
    }
}
