/*
 * State machine for a single card. Each command method forwards to the current state cast as a
 * card state, and Transition terminates the current state before running the base transition.
 */
using Minonix.Client.Core.StateMachine;
using UnityEngine;

namespace Minonix.Client.Battle.Card.State
{
    public class CardStateMachine : StateMachine<CardStateCommand>
    {
        public CardStateMachine(GameObject gameObject) 
            : base(gameObject)
        {
        }

        public void ThrowCard()
        {
            CurrentCardState.ThrowCard();
        }

        public void SlideDown()
        {
            CurrentCardState.SlideDown();
        }

        public void ReturnToHand()
        {
            CurrentCardState.ReturnToHand();
        }

        public void Disappear()
        {
            CurrentCardState.Disappear();
        }

        public void Show()
        {
            CurrentCardState.Show();
        }

        public void Hide()
        {
            CurrentCardState.Hide();
        }

        public void Appear()
        {
            CurrentCardState.Appear();
        }

        /// <summary>
        /// Terminate runs first so the outgoing state ends before the next state is set up.
        /// </summary>
        public override void Transition(CardStateCommand command)
        {
            Terminate();
            base.Transition(command);
        }

        /// <summary>
        /// Transition logging is turned off for cards.
        /// </summary>
        protected override void LogTransition(CardStateCommand command)
        {
            return;
        }

        /// <summary>
        /// The as cast yields null for a state that is not a CardState, and the forwarding methods
        /// would then throw NullReferenceException.
        /// </summary>
        private ICardState CurrentCardState { get { return States[CurrentState] as CardState; } }
    }
}
