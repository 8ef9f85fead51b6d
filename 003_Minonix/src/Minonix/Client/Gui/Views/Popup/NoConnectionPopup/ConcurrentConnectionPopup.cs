/*
 * Popup with no behavior beyond what BasePopup provides.
 */
namespace Minonix.Client.Gui.Views.Popup.NoConnectionPopup
{
    public class ConcurrentConnectionPopup : BasePopup
    {
    }
}
