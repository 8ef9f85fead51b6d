using Motor.Protocol.Messages;
using strange.extensions.signal.impl;

namespace Minonix.Client.Core.Services.OnlineAction
{
    /// <summary>
    /// Dispatched with a world boss that has just spawned.
    /// </summary>
    public sealed class BossSpawnedSignal : Signal<ActiveBossInfo> { }
}
