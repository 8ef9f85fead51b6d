/*
 * Receives leaderboard entry arrays, with one update method for each board: overall top, friends,
 * own league, boss top and boss rewards.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Screens.Models;

namespace Minonix.Client.Common.Models
{
    public interface ILeaderboardModel
    {
        void UpdateTop(ILeaderboardVo[] top);
        void UpdateFriends(ILeaderboardVo[] neighbors);
        void UpdateMyLeague(ILeaderboardVo[] neighbors);
        void UpdateBossTop(ILeaderboardVo[] top);
        void UpdateBossRewards(ILeaderboardVo[] bossRewards);
    }
}
