/*
 * Defines the world boss screen: it titles itself "World Boss" and, in CreateViews, registers the
 * start, leaderboard and army selection views with their prefab paths, the same view types the
 * mediator opens.
 */
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Views.WorldBoss.Leaderboard;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy;
using Minonix.Client.Gui.Views.WorldBoss.StartBoss;

namespace Minonix.Client.Gui.Views.WorldBoss
{
    public sealed class WorldBossView : BaseScreenView
    {
        #region Public methods

        public override string GetTitle()
        {
            return "World Boss";
        }

        #endregion

        protected override void CreateViews()
        {
            CreateView<BossStartView>("UI/View/WorldBoss/BossStartView.prefab");
            CreateView<BossLeaderboardView>("UI/View/WorldBoss/BossLeaderboardView.prefab");
            CreateView<SelectArmyView>("UI/View/WorldBoss/SelectArmyView.prefab");
        }
    }
}
