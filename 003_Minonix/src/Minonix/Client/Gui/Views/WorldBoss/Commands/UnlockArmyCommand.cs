/*
 * Asks the current boss record to refresh its used army, passing the current time and the troop
 * refresh day offset from the boss settings.
 */
using Minonix.Client.Common.Models.GameEvents.WorldBoss;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.WorldBoss.Signals;
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace Minonix.Client.Gui.Views.WorldBoss.Commands
{
    public sealed class UnlockArmyCommand : Command
    {
        [Inject]
        [UsedImplicitly]
        public IApp App { get; private set; }

        [Inject]
        [UsedImplicitly]
        public ArmyUnlockedSignal ArmyUnlockedSignal { get; private set; }

        public override void Execute()
        {
            var bossInfo = App.WorldBossInfo.BossInfo;
            // ArmyUnlockedSignal is dispatched only when UpdateUsedArmy returns true, and is never
            // sent on a false result.
            if (bossInfo.UpdateUsedArmy(App.CurrentTime, App.WorldBossInfo.BossSettings.TroopsRefreshDayOffset))
            {
                ArmyUnlockedSignal.Dispatch();
            }
        }
    }
}
