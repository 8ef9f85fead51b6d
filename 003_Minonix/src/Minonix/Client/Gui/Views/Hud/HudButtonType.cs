/*
 * Lists the four resource kinds that have a button in the HUD.
 */
namespace Minonix.Client.Gui.Views.Hud
{
    public enum HudButtonType
    {
        Energy,
        Dust,
        Gem,
        Coin,
    }
}
