/*
 * Mission selection data: the quest and champion to show, a bool callback for when a mission start
 * completes, and the ShowWithLastData flag.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Motor.Model;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class SelectMissionVO : IValueObject
    {
        public Quest Quest;

        public GameChampion GameChampion;

        public System.Action<bool> OnMissionStartComplete;

        public bool ShowWithLastData;

        public string Name { get; set; }

        public bool IsDebug { get; set; }
    }
}
