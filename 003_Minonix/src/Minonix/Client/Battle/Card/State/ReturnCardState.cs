/*
 * Animates the card back to hand, passing the debug flag; on completion it restores the skill
 * description, enters Wait, marks the card hidden and reshows the hand.
 */
using Minonix.Client.Core;

namespace Minonix.Client.Battle.Card.State
{
	public class ReturnCardState : CardState
	{
		public ReturnCardState(BaseCard card, BaseCardView cardView) : base(card, cardView)
		{
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			this.CardView.ReturnCardToHand(App.Instance.IsDebug, OnReturnCard);
		}

		private void OnReturnCard()
		{
			this.Card.SetSkillDescVisibility(true);
			this.StateMachine.Transition(CardStateCommand.Wait);
			this.Card.OnCardHide();

			this.Card.Player.ShowCards();
		}
	}
}
