using Minonix.Client.Gui.Config;

namespace Minonix.Client.Gui
{
    /// <summary>
    /// Moves to a GuiScreen, goes back, and gives the current screen's title.
    /// </summary>
    public interface IScreenTransitionManager
    {
        void GoTo(GuiScreen screen);
        void GoBack();
        string GetCurrentTitle();
    }
}
