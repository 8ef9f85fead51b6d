/*
 * Plays the resolve animation for a card being played and then tells the card to resolve;
 * afterwards the card can disappear, return to hand or hide. The card goes to the player's upper
 * card position when its spell's first effect removes stones, and to the lower position otherwise.
 */
using System.Collections.Generic;
using Motor.Model.Effect;
using Motor.Shared.Enums;
using UnityEngine;

namespace Minonix.Client.Battle.Card.State
{
	public class ResolveCardState : CardState
	{
		public ResolveCardState(BaseCard card, BaseCardView cardView) : base(card, cardView)
		{
		}

		public override void Disappear()
		{
			this.StateMachine.Transition(CardStateCommand.Dissapear);
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			// Stays false for cards with no spell or an empty effect list, so those cards resolve
			// at the lower position.
			bool isTargetedSpellEffect = false;
			var card = this.Card.GameCard;
			if (card.Spell != null)
			{
				List<BaseEffect> spellEffects = card.Spell.Effects;
				if (spellEffects != null && spellEffects.Count > 0)
				{
					isTargetedSpellEffect = SpellEffectTargetIsSpheres(spellEffects[0].Type);
				}
			}


			Vector3 resolvePosition = isTargetedSpellEffect ? this.Card.Player.CardUpPosition : this.Card.Player.CardDownPosition;
			resolvePosition.z = CardView.transform.position.z;

			this.CardView.OnResolve(resolvePosition);
			this.Card.ResolveCard();
		}

		private bool SpellEffectTargetIsSpheres(EffectType effectType)
		{
			return effectType == EffectType.RemoveStones;
		}

		public override void ReturnToHand()
		{
			this.StateMachine.Transition(CardStateCommand.ReturnToHand);
		}

		public override void Hide()
		{
			this.StateMachine.Transition(CardStateCommand.Hide);
		}
	}
}
