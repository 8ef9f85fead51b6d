/*
 * Value object holding only the IValueObject members Name and IsDebug, with no popup data.
 */
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.NoConnectionPopup
{
    internal class ConcurrentConnectionPopupVO : IValueObject
    {
        public string Name { get; set; }
        public bool IsDebug { get; set; }
    }
}
