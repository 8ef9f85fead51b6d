/*
 * Names the action to resume after a purchase completes; Null is zero, so it is the default.
 */
namespace Minonix.Client.Gui.Views.Popup.OutOfResources
{
    public enum OnBuyCompleteActionType
    {
        Null,
        StartMission,
        DoUpgrade,
        DoEvolve,
        DoSpellEvolve
    }
}
