/*
 * The top-level GUI screens that IScreenTransitionManager.GoTo accepts.
 */
namespace Minonix.Client.Gui.Config
{
    public enum GuiScreen
    {
        Map,
        Champions,
        Guardians,
        Shop,
        Obelisks,
        Settings
    }
}
