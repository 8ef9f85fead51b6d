using Common.Models.Clans;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    /// <summary>
    /// Carries the clan boss and its hp for the mission to start.
    /// </summary>
    public class StartClanBossMissionSignal : Signal<ClanBossMissionInfo>
    {
    }
}
