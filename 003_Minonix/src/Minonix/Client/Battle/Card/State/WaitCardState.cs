/*
 * Idle state for a card waiting for player input. While it is active it listens for the card
 * starting to move; a move turns off the player's stone board, moves this card to Selected and
 * slides the player's cards down.
 */
using UnityEngine;

namespace Minonix.Client.Battle.Card.State
{
    public class WaitCardState : CardState
    {
        public WaitCardState(BaseCard card, BaseCardView cardView) : base(card, cardView) { }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Terminate removes this handler, so it is attached only while this state is active.
            Card.StartMoveEvent += StartMove;
            // Mana pools are hidden only when the stone board view is not animating.
            if (!BattleGame.Instance.StoneBoardController.View.IsAnimating)
            {
                BattleGame.Instance.View.SetManaPoolsVisibility(false);
            }
        }

        public override void Terminate()
        {
            base.Terminate();
            Card.StartMoveEvent -= StartMove;
        }

        private void StartMove(BaseCard card)
        {
            Card.Player.ActiveStoneBoard(false);
            StateMachine.Transition(CardStateCommand.Selected);
            Card.Player.SlideDownCards();
        }

        public override void ThrowCard()
        {
            StateMachine.Transition(CardStateCommand.ThrowCard);
        }

        public override void Hide()
        {
            StateMachine.Transition(CardStateCommand.Hide);
        }

        public override void SlideDown()
        {
            StateMachine.Transition(CardStateCommand.SlideDown);
        }
    }
}
