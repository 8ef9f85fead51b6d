/*
 * Info popup data: a popup type from InfoPopupStatics, with title and description text.
 */
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class InfoVO : IValueObject
    {
        public InfoPopupStatics Type;

        public string Title;

        public string Description;

        public string Name { get; set; }
        
        public bool IsDebug { get; set; }
    }
}
