/*
 * Loads a mission by id; isTutorial is false unless the caller passes true.
 */
namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    public interface ILoadMissionCommand
    {
        void Execute(int missionId, bool isTutorial = false);
    }
}
