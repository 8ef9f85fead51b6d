/*
 * Tells whether a card change is an upgrade or an evolve.
 */
namespace Minonix.Client.Gui.Views.Screens
{
    public enum UpdateType
    {
        Upgrade,
        Evolve
    }
}
