/*
 * Data for the promo-code popup; CallbackAction is optional and is null-checked before it is
 * invoked.
 */
using System;
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.EnterPromoCodePopup
{
    public class EnterPromoCodeVo : IValueObject
    {
        public Action CallbackAction;
        public string Name { get; set; }
        public bool IsDebug { get; set; }
    }
}
