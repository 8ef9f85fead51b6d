/*
 * Carries the two callbacks that LoadingErrorPopup runs after hiding; either may be left null,
 * since the popup checks before calling.
 */
using System;
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.LoadingError {
    public class LoadingErrorVO :IValueObject {
        #region Implementation of IValueObject

        public string Name { get; set; }
        public bool IsDebug { get; set; }

        #endregion

        public Action OnCloseAction;
        public Action OnRetryAction;
    }
}
