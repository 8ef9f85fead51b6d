/*
 * Base for leaderboard rows and dividers; each fills from a value object and sizes its background.
 */
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.Gui.Views.Screens.Models;

namespace Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard
{
    public abstract class LeaderboardItemView : BaseScrollViewPoolItem<ILeaderboardVo>
    {
        public abstract void SetBgLength(float length);
    }
}
