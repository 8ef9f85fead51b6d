/*
 * Shared base type for world boss leaderboard rows, pooled by the scroll view.
 */
using UnityEngine;
using Minonix.Client.Gui.Views.Screens.Models;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;

namespace Minonix.Client.Gui.Views.WorldBoss.Leaderboard
{
    public abstract class BossLeaderboardItem : BaseScrollViewPoolItem<ILeaderboardVo>
    {
    }
}
