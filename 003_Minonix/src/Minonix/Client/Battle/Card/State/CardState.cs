/*
 * Base class for the states in a card's state machine. It keeps the card and its view, and it
 * stops all tweens on the card's transform whenever a state starts. Each card command defaults to
 * writing a debug log that names the current state. Concrete states override only the commands
 * they accept, so any other command does nothing beyond that log and leaves the state unchanged.
 */
using Minonix.Client.Core.StateMachine;
using Minonix.Utils.Logger;

namespace Minonix.Client.Battle.Card.State
{
    public abstract class CardState : State<CardStateCommand>, ICardState
    {
        protected readonly BaseCard Card;
        protected readonly BaseCardView CardView;

        public CardState(BaseCard card, BaseCardView cardView)
        {
            Card = card;
            CardView = cardView;
        }

        public string CardName
        {
            // Returns an empty string when the card or its GameCard is missing, so reading the
            // name never dereferences null.
            get { return (Card != null && Card.GameCard != null) ? Card.GameCard.Name : string.Empty; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Killing tweens on entry stops animations from the previous state from moving the
            // card after the switch.
            Go.killAllTweensWithTarget(Card.Transform);
        }

        public virtual void ThrowCard()
        {
            LogService.Log(this, Minonix.Core.Logger.LogType.Debug, "Throw Card couldn't called from {0}", StateMachine.CurrentState);
        }

        public virtual void SlideDown()
        {
            LogService.Log(this, Minonix.Core.Logger.LogType.Debug, "SlideDown couldn't called from {0}", StateMachine.CurrentState);
        }

        public virtual void ReturnToHand()
        {
            LogService.Log(this, Minonix.Core.Logger.LogType.Debug, "ReturnToHand couldn't called from {0}", StateMachine.CurrentState);
        }

        public virtual void Disappear()
        {
            LogService.Log(this, Minonix.Core.Logger.LogType.Debug, "Disappear couldn't called from {0}", StateMachine.CurrentState);
        }

        public virtual void Show()
        {
            LogService.Log(this, Minonix.Core.Logger.LogType.Debug, "Show couldn't called from {0}", StateMachine.CurrentState);
        }

        public virtual void Hide()
        {
            LogService.Log(this, Minonix.Core.Logger.LogType.Debug, "Hide couldn't called from {0}", StateMachine.CurrentState);
        }

        public virtual void Appear()
        {
            LogService.Log(this, Minonix.Core.Logger.LogType.Debug, "Appear couldn't called from {0}", StateMachine.CurrentState);
        }
    }
}
