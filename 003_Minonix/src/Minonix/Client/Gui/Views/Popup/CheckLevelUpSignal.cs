using Minonix.Client.Common;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Popup
{
    /// <summary>
    /// Carries what the player chose after a battle, to act on once a level up is checked.
    /// </summary>
    public class CheckLevelUpSignal : Signal<GameEvent>
    {
    }
}
