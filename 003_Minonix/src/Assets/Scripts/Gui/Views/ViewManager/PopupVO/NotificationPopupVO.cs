/*
 * Holds the title and info text that NotificationPopup copies into its two text fields. The
 * constructor sets only these two, leaving Name and IsDebug unset.
 */
using Minonix.Client.Gui.Services;

namespace Assets.Scripts.Gui.Views.ViewManager.PopupVO
{
    internal class NotificationPopupVO : IValueObject
    {
        public NotificationPopupVO(string title, string info)
        {
            Title = title;
            Info = info;
        }

        public string Name { get; set; }
        public bool IsDebug { get; set; }
        public string Title { get; set; }
        public string Info { get; set; }
    }
}
