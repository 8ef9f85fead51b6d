/*
 * Card state for a slid-down card: entering it slides the view down, and Show or Hide only pass
 * the matching command to the card's state machine.
 */
using UnityEngine;

namespace Minonix.Client.Battle.Card.State
{
    public class SlidedDownState : CardState
    {
        public SlidedDownState(BaseCard card, BaseCardView cardView) : base(card, cardView) { }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            CardView.SlideDown();
        }

        public override void Show()
        {
            StateMachine.Transition(CardStateCommand.Show);
        }

        public override void Hide()
        {
            StateMachine.Transition(CardStateCommand.Hide);
        }
    }
}
