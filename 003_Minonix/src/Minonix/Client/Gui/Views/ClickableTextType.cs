namespace Minonix.Client.Gui.Views
{
    /// <summary>
    /// Resource icons of the reward cards; the value is the icon's sprite id.
    /// </summary>
    public enum ClickableTextType
    {
        Coin,
        Gem,
        Dust
    }
}
