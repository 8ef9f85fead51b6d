namespace Minonix.Client.Gui.Views.Popup
{
    /// <summary>
    /// Popups opened by their name, which is the member's name.
    /// </summary>
    public enum GuiView
    {
        NotEnoughResourcesPopup,
        PurchaseCompletePopup,
        QuitBattlePopup
    }
}
