namespace Minonix.Client.Gui.Views.Screens.SelectChampion
{
    /// <summary>
    /// Names of the views the champion selection opens, and its own title.
    /// </summary>
    public static class ViewType
    {
        public const string SelectChampion = "SelectChampion";
        public const string ChampionCardDetailsPopup = "ChampionCardDetailsPopup";
        public const string NotEnoughResourcesPopup = "NotEnoughResourcesPopup";
    }
}
