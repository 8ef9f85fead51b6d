using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Services
{
    /// <summary>
    /// Carries the reward of the battle that just ended.
    /// </summary>
    public class BattleEndSignal : Signal<BattleReward>
    {
    }
}
