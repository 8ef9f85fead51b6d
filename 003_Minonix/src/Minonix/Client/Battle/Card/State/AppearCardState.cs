
/*
 * Plays the card's appear animation and, when it ends, moves the state machine to whichever
 * command was queued meanwhile (Wait by default), then notifies the card it is shown.
 */
namespace Minonix.Client.Battle.Card.State
{
	public class AppearCardState : CardState
	{
		private CardStateCommand _nextState;


		public AppearCardState(BaseCard card, BaseCardView cardView) : base(card, cardView)
		{
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			this.CardView.Appear(Wait);
			_nextState = CardStateCommand.Wait;
		}

		public override void SlideDown()
		{
			// Deferred: this is only recorded, and takes effect when the appear animation calls
			// Wait.
			_nextState = CardStateCommand.SlideDown;
		}

		public override void ThrowCard()
		{
			_nextState = CardStateCommand.Wait;
			Wait();
			this.StateMachine.Transition(CardStateCommand.ThrowCard);
		}

		public override void Hide()
		{
			_nextState = CardStateCommand.Hide;
		}

		private void Wait()
		{
			this.StateMachine.Transition(_nextState);
			this.Card.OnShowCard();
		}
	}
}
