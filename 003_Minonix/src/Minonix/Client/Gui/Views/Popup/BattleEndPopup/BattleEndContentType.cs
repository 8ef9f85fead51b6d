/*
 * Selects the battle-end popup content from PvP or PvE outcomes and their special cases.
 */
namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup
{
    public enum BattleEndContentType
    {
        PvpLoose,
        PveLoose,
        PvpWin,
        PveWin,
        SpecialBattleWin,
        PveLooseImproveDeck
    }
}
