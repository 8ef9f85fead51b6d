/*
 * Chooses what an info popup shows: the max-energy message or custom text.
 */
namespace Minonix.Client.Gui.Views.Popup
{
    public enum InfoPopupStatics
    {
        MaxEnergy,
        CustomText
    }
}
