/*
 * Base class for hints tied to one card. It keeps the card it was given next to the finger
 * controller that HintView holds.
 */
using Minonix.Client.Battle;
using Minonix.Client.Hints.Finger;
using Minonix.Client.Hints.Finger.Behaviors;

namespace Minonix.Client.Hints
{
    public abstract class CardHintView : HintView
    {
        protected readonly BaseCard Card;

        protected CardHintView(IFingerController finger, BaseCard card) : base(finger)
        {
            Card = card;
        }
    }
}
