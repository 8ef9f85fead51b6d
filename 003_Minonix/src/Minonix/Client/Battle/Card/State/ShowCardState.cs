
/*
 * Plays the show animation and enters Wait when it ends, notifying the card it is shown; SlideDown
 * switches at once, and ThrowCard passes through Wait before throwing.
 */
namespace Minonix.Client.Battle.Card.State
{
	public class ShowCardState : CardState
	{
		public ShowCardState(BaseCard card, BaseCardView cardView) : base(card, cardView)
		{
		}

		public override void SlideDown()
		{
			this.StateMachine.Transition(CardStateCommand.SlideDown);
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			
			this.CardView.Show(WaitState);
		}

		public override void ThrowCard()
		{
			WaitState();
			this.StateMachine.Transition(CardStateCommand.ThrowCard);
		}

		private void WaitState()
		{
			this.StateMachine.Transition(CardStateCommand.Wait);
			this.Card.OnShowCard();
		}
	}
}
