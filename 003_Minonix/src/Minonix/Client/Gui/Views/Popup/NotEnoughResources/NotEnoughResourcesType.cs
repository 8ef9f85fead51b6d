/*
 * Names the resource that is lacking: coins, gems or guardians.
 */
namespace Minonix.Client.Gui.Views.Popup.NotEnoughResources
{
    public enum NotEnoughResourcesType
    {
        Coins,
        Gems,
        Guardians
    }
}
