/*
 * Champion selection data carrying the id of the mission already selected, plus the name and debug
 * flag.
 */
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class SelectChampionVO : IValueObject
    {
        public SelectChampionVO() { }

        public string Name { get; set; }

        public bool IsDebug { get; set; }

        public int SelectedMissionId { get; set; }
    }
}
