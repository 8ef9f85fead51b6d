/*
 * Stores the latest leaderboard arrays for the top players, friends, the player's own league, the
 * boss top and boss rewards. Each Update method replaces its array and then dispatches the
 * injected signal with the matching game event and the new array. Listeners therefore tell the
 * kinds apart by event, and the signal must be injected before any update is called.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Screens.Models;

namespace Minonix.Client.Common.Models
{
    public class LeaderboardModel : ILeaderboardModel
    {
        public LeaderboardModel()
        {
        }

        [Inject]
        public UpdateLeaderboardModelSignal UpdateLeaderboardModelSignal { get; set; }

        public ILeaderboardVo[] Top { get; private set; }
        public ILeaderboardVo[] Friends { get; private set; }
        public ILeaderboardVo[] MyLeague { get; private set; }
        public ILeaderboardVo[] BossTop { get; private set; }
        public ILeaderboardVo[] BossReewards { get; private set; }

        public void UpdateTop(ILeaderboardVo[] top)
        {
            Top = top;
            // The property is assigned before the dispatch, so a listener that reads it back sees
            // the new array.
            UpdateLeaderboardModelSignal.Dispatch(GameEvent.GetPvpLeaderboardTop, Top);
        }

        public void UpdateFriends(ILeaderboardVo[] neighbors)
        {
            Friends = neighbors;
            UpdateLeaderboardModelSignal.Dispatch(GameEvent.GetPvpLeaderboardFriends, Friends);
        }

        public void UpdateMyLeague(ILeaderboardVo[] neighbors)
        {
            MyLeague = neighbors;
            UpdateLeaderboardModelSignal.Dispatch(GameEvent.GetPvpLeaderboardMyLeague, MyLeague);
        }
        public void UpdateBossTop(ILeaderboardVo[] top)
        {
            BossTop = top;
            UpdateLeaderboardModelSignal.Dispatch(GameEvent.GetBossTopPlayers, BossTop);
        }

        public void UpdateBossRewards(ILeaderboardVo[] bossRewards)
        {
            BossReewards = bossRewards;
            UpdateLeaderboardModelSignal.Dispatch(GameEvent.GetBossRewards, BossReewards);
        }
    }
}
