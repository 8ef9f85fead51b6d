using Minonix.Client.Gui.Views.Screens.Models;
using strange.extensions.signal.impl;

namespace Minonix.Client.Common
{
    /// <summary>
    /// Dispatched with the leaderboard that changed and its rows.
    /// </summary>
    public sealed class UpdateLeaderboardModelSignal : Signal<GameEvent, ILeaderboardVo[]> { }
}
