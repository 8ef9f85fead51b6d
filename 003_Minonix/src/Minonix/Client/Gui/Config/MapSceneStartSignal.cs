using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Config
{
    /// <summary>
    /// Dispatched with no payload by the map screen once its island and start-up popups are done.
    /// </summary>
    public class MapSceneStartSignal : Signal
    {
    }
}
