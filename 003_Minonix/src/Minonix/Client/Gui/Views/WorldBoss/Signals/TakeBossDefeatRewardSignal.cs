/*
 * Declares a parameterless strange signal for taking the boss defeat reward.
 */
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.WorldBoss.Signals
{
    public class TakeBossDefeatRewardSignal : Signal { }
}
