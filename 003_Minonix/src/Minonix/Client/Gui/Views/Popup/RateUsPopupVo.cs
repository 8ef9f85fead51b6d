/*
 * Value object for the rate-us popup. LastTry is set at construction and read by the mediator when
 * the user rates or dismisses.
 */
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup
{
    internal class RateUsPopupVo : IValueObject
    {
        public RateUsPopupVo(bool lastTry)
        {
            LastTry = lastTry;
        }

        public string Name { get; set; }

        public bool IsDebug { get; set; }

        public bool LastTry { get; set; }
    }
}
