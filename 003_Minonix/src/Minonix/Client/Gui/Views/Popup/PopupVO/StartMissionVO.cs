/*
 * Start-mission popup data: the mission id and its energy cost, with the shared name and debug
 * flag.
 */
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class StartMissionVO : IValueObject
    {
        public int MissionId;

        public int EnergyCost;

        public StartMissionVO()
        {
        }

        public string Name { get; set; }

        public bool IsDebug { get; set; }
    }
}
