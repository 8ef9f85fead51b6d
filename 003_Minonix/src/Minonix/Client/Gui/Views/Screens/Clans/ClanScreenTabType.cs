/*
 * Selects the clan screen tab: joining an existing clan or creating one.
 */
namespace Minonix.Client.Gui.Views.Screens.Clans
{
    public enum ClanScreenTabType
    {
        Join,
        Create
    }
}
