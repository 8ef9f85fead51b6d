using Minonix.Client.Common;
using Minonix.Client.Core.Services.OnlineAction;
using Minonix.Client.Gui.Views.WorldBoss;
using Minonix.Client.Gui.Views.WorldBoss.BossStart;
using Minonix.Client.Gui.Views.WorldBoss.Commands;
using Minonix.Client.Gui.Views.WorldBoss.DefeatBossReward;
using Minonix.Client.Gui.Views.WorldBoss.DefeatBossReward.Commands;
using Minonix.Client.Gui.Views.WorldBoss.Leaderboard;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy;
using Minonix.Client.Gui.Views.WorldBoss.Signals;
using Minonix.Client.Gui.Views.WorldBoss.StartBoss;
using Minonix.Gui.Views.WorldBoss.DefeatBossReward.Signals;

namespace Minonix.Client.Gui.Config.BindingConfigs
{
    /// <summary>
    /// The world boss: its screen and sub views, the signals between them, and the commands that
    /// attack it, unlock the army and follow its spawn and defeat.
    /// </summary>
    public class WorldBossBindingConfig : IBindingConfig
    {
        private readonly GuiContext _context;

        public WorldBossBindingConfig(GuiContext context)
        {
            _context = context;
        }

        public void Bind()
        {
            _context.mediationBinder.Bind<WorldBossView>().To<WorldBossMediator>();
            _context.mediationBinder.Bind<BossStartView>().To<BossStartMediator>();
            _context.mediationBinder.Bind<BossLeaderboardView>().To<BossLeaderboardMediator>();
            _context.mediationBinder.Bind<SelectArmyView>().To<SelectArmyMediator>();
            _context.mediationBinder.Bind<DefeatBossRewardView>().To<DefeatBossRewardMediator>();

            _context.injectionBinder.Bind<OpenBossStartViewSignal>().ToSingleton();
            _context.injectionBinder.Bind<OpenBossLeaderboardViewSignal>().ToSingleton();
            _context.injectionBinder.Bind<OpenBossChestInfoViewSignal>().ToSingleton();
            _context.injectionBinder.Bind<OpenSelectArmyViewSignal>().ToSingleton();
            _context.injectionBinder.Bind<ArmyUnlockedSignal>().ToSingleton();
            _context.injectionBinder.Bind<TakeBossDefeatRewardSignal>().ToSingleton();

            _context.commandBinder.Bind<AttackBossSignal>().To<AttackBossCommand>();
            _context.commandBinder.Bind<UnlockArmySignal>().To<UnlockArmyCommand>();
            _context.commandBinder.Bind<BossSpawnedSignal>().To<BossSpawnedCommand>();
            _context.commandBinder.Bind<UserNotificatedSignal>().To<BossDefeatedCommand>();
            _context.commandBinder.Bind<OpenDefeatBossRewardPopupSignal>().To<ShowDefeatBossRewardPopupCommand>();
        }
    }
}
