/*
 * Carries back-to-map and continue callbacks. The pause window's own code checks only whether it
 * was given any value object, and skips its pausing when it was.
 */
using System;
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class PauseWindowVO : IValueObject
    {
        public Action OnBackToMapAction;

        public Action<bool> OnContinueAction;

        public PauseWindowVO()
        {
        }

        public string Name
        {
            get;
            set;
        }

        public bool IsDebug
        {
            get;
            set;
        }
    }
}
