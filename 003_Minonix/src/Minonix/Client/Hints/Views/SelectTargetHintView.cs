/*
 * Shows the finger tapping over a set of world-space target positions; UnitCardResolvedHandler
 * builds it from the battlefield's active cells.
 */
using Minonix.Client.Battle;
using Minonix.Client.Hints.Finger;
using Minonix.Client.Hints.Finger.Behaviors;
using UnityEngine;

namespace Minonix.Client.Hints.Views
{
    public class SelectTargetHintView : CardHintView
    {
        private readonly Vector3[] _targetPositions;

        public SelectTargetHintView(IFingerController finger, BaseCard card, Vector3[] targetPositions)
            : base(finger, card)
        {
            _targetPositions = targetPositions;
        }

        public override void Show()
        {
            var tapBehaviorSettings = new TapBehaviorSettings(_targetPositions, Space.World);
            var tapBehavior = new TapBehavior(Finger, tapBehaviorSettings);

            // Init installs the tap behavior so that StartBehavior runs this behavior. Calling
            // StartBehavior first would not start the tap.
            Finger.Init(tapBehavior);
            Finger.StartBehavior();
        }

        public override void Hide()
        {
            Finger.StopBehavior(false);
        }
    }
}
