using Minonix.Client.Common;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views
{
    /// <summary>
    /// Carries which leaderboard content to request.
    /// </summary>
    public class GetLeaderboardContentSignal : Signal<GameEvent>
    {
    }
}
