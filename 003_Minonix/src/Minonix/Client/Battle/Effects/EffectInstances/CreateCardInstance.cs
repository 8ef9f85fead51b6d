/*
 * Adds one unit or spell card, chosen by the effect's card id, to the hand of the player on the
 * event's target side. Nothing is added if a card of the same kind with that base id is already in
 * hand. The effect type decides the kind. CreateUnitCard builds a unit through the game factory
 * from the card id, evolve and level; any other type builds a spell from the card id and evolve
 * alone. The new card's object id comes from two random draws.
 */
namespace Minonix.Client.Battle.Effects.EffectInstances
{
	using Motor.Protocol.Messages;
	using Motor.Shared.Enums;
	using Minonix.Client.Battle.Effects.Domain;
	using Minonix.Client.Battle.Effects.EffectInstances.Domain;
	using Minonix.Client.Battle.Models;
	using Minonix.Client.Battle.Players;
	using Minonix.Client.Common.Models;
	using Minonix.Client.Core;
	using System;
	using System.Linq;

	/// <summary>
	/// Instance of effect, which adds cards to player when some events are triggered:
	/// addCards, CreateCardAtBattle.
	/// </summary>
	public sealed class CreateCardInstance : CommonEffectInstance
	{
		private readonly IBattleField _battleField;

		public CreateCardInstance(IBattleField battleField, EffectInstanceParameters parameters) :
			base(parameters)
		{
			_battleField = battleField;
		}

		public override EffectType[] SupportedEffectTypes { get { return supportedEffectTypes; } }

		protected override void OnApply()
		{
			var player = _battleField.GetSideModel(EffectEvent.TargetAdditionalInfo.BattleFieldSide).Player;

			// Both random draws happen before the duplicate check, so the shared random sequence
			// advances even when the method returns without adding a card.
			var a = BattleRandom.Instance.Next(0, Int32.MaxValue);
			var b = BattleRandom.Instance.Next(0, Int32.MaxValue);
			var objId = new Motor.Shared.ObjectId(a, b);
			GameCard newCard = null;
			var effect = (CreateCardEffect)Effect;
			if (Effect.EffectType == EffectType.CreateUnitCard)
			{
				var existingCard = player.HandCards.FirstOrDefault(card => card != null &&
				                                                           card.GameCard.Unit != null &&
				                                                           card.GameCard.Unit.BaseId == effect.CardId);
				// Only a unit with the same base id blocks creation; a spell with that id in hand
				// does not.
				if (existingCard != null) return;

				var unitInfo = App.Instance.GameFactory.CreateGameUnit(effect.CardId, effect.Evolve, effect.Level);
				// The id is assigned only when the factory returned a unit.
				if (unitInfo != null)
				{
                    unitInfo.Id = objId;
				}

                newCard = new GameCard(unitInfo);
			}
			else
			{
				// Same check as the unit branch, but matched against spells: a unit with this id
				// in hand does not block a new spell.
				var existingCard = player.HandCards.FirstOrDefault(card => card != null &&
				                                                           card.GameCard.Spell != null &&
				                                                           card.GameCard.Spell.BaseId == effect.CardId);
				if (existingCard != null) return;
				var spellInfo = new UserSpell()
				{
					BaseId = effect.CardId,
					Evolve = effect.Evolve,
					Id = objId
				};

				var gameSpell = App.Instance.GameFactory.CreateGameSpell(spellInfo);
				newCard = new GameCard(gameSpell);
			}

			// Both branches reach this line with a newly built card, since a duplicate returns
			// early.
			player.CreateHandCard(true, newCard);
        }

		private readonly EffectType[] supportedEffectTypes = new[]
			{
				EffectType.CreateSpellCard,
				EffectType.CreateUnitCard
			};
	}
}
