/*
 * Declares two parameterless strange signals; SelectChampionView dispatches UnlockArmySignal when
 * its refresh timer unlocks.
 */
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.WorldBoss.Signals
{
    public class UnlockArmySignal : Signal { }

    public class ArmyUnlockedSignal : Signal { }
}
