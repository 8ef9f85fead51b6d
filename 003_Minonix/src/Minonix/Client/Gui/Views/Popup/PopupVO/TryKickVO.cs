/*
 * Value object carrying a single callback, OnClose, which receives a bool when it is invoked.
 */
using System;
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class TryKickVO : IValueObject
    {
        public Action<bool> OnClose;

        public string Name { get; set; }
        public bool IsDebug { get; set; }
    }
}
