/*
 * Quit-battle popup data: a back-to-map callback and a continue callback that takes a bool; either
 * may be null.
 */
using System;
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class QuitBattleVO : IValueObject
    {
        public Action OnBackToMapAction;

        public Action<bool> OnContinueAction;

        public QuitBattleVO()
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
