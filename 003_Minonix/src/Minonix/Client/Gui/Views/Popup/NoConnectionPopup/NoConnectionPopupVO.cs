/*
 * Value object giving NoConnectionPopup the callback to run on retry; a null callback makes retry
 * do nothing.
 */
using System;
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.NoConnectionPopup
{
    internal class NoConnectionPopupVO : IValueObject
    {
        public Action RetryButtonClicked;

        public string Name { get; set; }
        public bool IsDebug { get; set; }
    }
}
