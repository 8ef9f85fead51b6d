/*
 * Parameterless signal type for opening the defeat boss reward popup.
 */
using strange.extensions.signal.impl;
using Minonix.Client.Gui.Views.WorldBoss.DefeatBossReward.Domain;

namespace Minonix.Gui.Views.WorldBoss.DefeatBossReward.Signals
{
    public class OpenDefeatBossRewardPopupSignal : Signal
    {
    }
}
