/*
 * Replaces both world boss entries in the app state from the server message sent when a boss
 * spawns. BossInfo is built from the message Id alone, while the client ActiveBossInfo wraps the
 * whole message.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.WorldBoss.Signals;
using Minonix.Client.Network;
using JetBrains.Annotations;
using Minonix.Client.Common.Models.GameEvents.WorldBoss;
using strange.extensions.command.impl;
using Minonix.Client.Statistics.Signals;
using Minonix.Client.Statistics.Events;

namespace Minonix.Client.Gui.Views.WorldBoss.Commands
{
    public sealed class BossSpawnedCommand : Command
    {
        [Inject]
        [UsedImplicitly]
        public Motor.Protocol.Messages.ActiveBossInfo BossInfo { get; private set; }

        [Inject]
        [UsedImplicitly]
        public IApp App { get; private set; }

        public override void Execute()
        {
            App.WorldBossInfo.BossInfo = new BossInfo(BossInfo.Id);
            // The full global name is needed because the injected protocol type is also called
            // ActiveBossInfo.
            App.WorldBossInfo.ActiveBossInfo = new global::Minonix.Client.Common.Models.GameEvents.WorldBoss.ActiveBossInfo(BossInfo);
        }
    }
}
