/*
 * Declares four parameterless strange signals, each of which WorldBossMediator listens to for
 * opening part of the world boss screen.
 */
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.WorldBoss.Signals
{
    public class OpenBossStartViewSignal : Signal { }

    public class OpenBossLeaderboardViewSignal : Signal { }

    public class OpenBossChestInfoViewSignal : Signal { }

    public class OpenSelectArmyViewSignal : Signal { }
}
