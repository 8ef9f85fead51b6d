/*
 * Flies the card view toward its owner's champion and hides the mana pools; once that animation
 * completes, it re-enables the player's stone board, reshows the hand and removes the card.
 */
using UnityEngine;

namespace Minonix.Client.Battle.Card.State
{
	public class DisappearCardState : CardState
	{
		public DisappearCardState(BaseCard card, BaseCardView cardView) : base(card, cardView)
		{
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			Vector3 championPosition = BattleGame.Instance.BattleField
				.GetSideModel(this.Card.Player.BattleFieldSide)
				.Champion.Transform.position;

			this.CardView.Disappear(championPosition, DestroyCard);
			BattleGame.Instance.View.SetManaPoolsVisibility(false);
		}

		private void DestroyCard()
		{
			this.Card.Player.ActiveStoneBoard(true);
			this.Card.Player.ShowCards();
			this.Card.RemoveCard();
		}
	}
}
