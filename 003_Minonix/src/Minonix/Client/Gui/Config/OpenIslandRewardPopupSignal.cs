/*
 * StrangeIoC signal with no payload; dispatching it passes no arguments to listeners.
 */
using strange.extensions.signal.impl;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup.IslandReward;

namespace Minonix.Client.Gui.Config
{
    public class OpenIslandRewardPopupSignal : Signal
    {
    }
}
