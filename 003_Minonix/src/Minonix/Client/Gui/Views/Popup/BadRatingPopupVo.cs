/*
 * Data for the bad-rating popup: the rating given, fixed at construction, and a LastTry flag that
 * makes a confirmed comment also mark feedback as received.
 */
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup
{
    class BadRatingPopupVo : IValueObject
    {
        public BadRatingPopupVo(int rating, bool lastTry)
        {
            Rating = rating;
            LastTry = lastTry;
        }

        public string Name { get; set; }
        public bool IsDebug { get; set; }
        public int Rating { get; private set; }
        public bool LastTry { get; set; }
    }
}
