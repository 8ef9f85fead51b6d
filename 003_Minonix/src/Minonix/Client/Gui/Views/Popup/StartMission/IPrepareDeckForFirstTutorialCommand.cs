/*
 * Prepares the deck for the first tutorial, for the given mission id.
 */
namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    public interface IPrepareDeckForFirstTutorialCommand
    {
        void Execute(int missionId);
    }
}
