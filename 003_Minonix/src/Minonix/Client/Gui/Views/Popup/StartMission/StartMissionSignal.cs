using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    /// <summary>
    /// Carries the id of the mission to start.
    /// </summary>
    public class StartMissionSignal : Signal<int>
    {
    }
}
