using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Config
{
    /// <summary>
    /// Dispatched with no payload when a SignalContext launches.
    /// </summary>
    public class StartSignal : Signal
    {
    }
}
