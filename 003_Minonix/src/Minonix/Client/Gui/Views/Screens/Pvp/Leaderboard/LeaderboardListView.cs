/*
 * Pooled scroll list whose entries are leaderboard rows filled from leaderboard value objects.
 */
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.Gui.Views.Screens.Models;

namespace Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard
{
    public class LeaderboardListView : BaseScrollViewWithPool<LeaderboardItem, ILeaderboardVo>
    {
    }
}
