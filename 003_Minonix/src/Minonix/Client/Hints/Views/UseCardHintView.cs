/*
 * Shows the finger dragging upward from just above a card's position, in world space.
 */
using Minonix.Client.Battle;
using Minonix.Client.Hints.Finger;
using Minonix.Client.Hints.Finger.Behaviors;
using UnityEngine;

namespace Minonix.Client.Hints.Views
{
    public class UseCardHintView : CardHintView
    {
        private readonly Vector3 _cardPosition;

        public UseCardHintView(IFingerController finger, BaseCard card, Vector3 cardPosition) : base(finger, card)
        {
            _cardPosition = cardPosition;
        }

        public override void Show()
        {
            // The drag is offset from the card. For a card at (0,0,0), it starts at (0,0.7,-0.5)
            // and ends three units higher at (0,3.7,-0.5).
            var handPosition = _cardPosition;
            handPosition.y += 0.7f;
            handPosition.z -= 0.5f;

            var shift = new Vector3(0, 3, 0);

            var dragStart = handPosition;
            var dragStop = handPosition + shift;

            var dragBehaviorSettings = new DragBehaviorSettings(dragStart, dragStop, Space.World);
            var dragBehavior = new DragBehavior(Finger, dragBehaviorSettings);

            Finger.Init(dragBehavior);
            Finger.StartBehavior();
        }

        public override void Hide()
        {
            Finger.StopBehavior(false);
        }
    }
}
