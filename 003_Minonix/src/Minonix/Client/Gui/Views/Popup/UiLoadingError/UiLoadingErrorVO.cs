/*
 * Value object for the loading-error popup, carrying the optional action run after it closes.
 */
using System;
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.UiLoadingError
{
    public class UiLoadingErrorVO : IValueObject
    {
        public Action OnRetryAction;

        public string Name { get; set; }
        public bool IsDebug { get; set; }
    }
}
