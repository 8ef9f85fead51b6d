
/*
 * Resets the card to its original scale and hides its view; from here, Show or Appear move it on
 * to the matching state.
 */
namespace Minonix.Client.Battle.Card.State
{
	public class HideCardState : CardState
	{
		public HideCardState(BaseCard card, BaseCardView cardView) : base(card, cardView)
		{
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			this.Card.Transform.localScale = this.CardView.OriginScale;
			this.CardView.HideCard();
		}

		public override void Show()
		{
			this.StateMachine.Transition(CardStateCommand.Show);
		}

		public override void Appear()
		{
			this.StateMachine.Transition(CardStateCommand.Appear);
		}
	}
}
