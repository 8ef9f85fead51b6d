using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Screens.Settings
{
    /// <summary>
    /// Carries the id of the language the player picked.
    /// </summary>
    public class ChangeLanguageSignal : Signal<string>
    {
    }
}
