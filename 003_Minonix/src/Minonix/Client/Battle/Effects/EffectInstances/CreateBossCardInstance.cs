/*
 * Adds to the hand of the player on the event's target side one boss spell card. The card is
 * picked at random from the effect's spell list, among the spells that player does not already
 * hold in hand. If every listed spell is already in hand, nothing is added.
 */
namespace Minonix.Client.Battle.Effects.EffectInstances
{
    using Minonix.Client.Battle.Effects.Domain;
    using Minonix.Client.Battle.Effects.EffectInstances.Domain;
    using Minonix.Client.Battle.Models;
    using Minonix.Client.Battle.Players;
    using Minonix.Client.Common.Models;
    using Minonix.Client.Core;
    using Motor.Protocol.Messages;
    using Motor.Shared.Enums;
    using System;
    using System.Linq;


	/// <summary>
	/// Instance of effect (<see cref="EffectType.CreateBossCard"/>), which adds to the target player's hand
	/// a randomly chosen boss spell card that the player doesn't hold yet.
	/// </summary>
	public sealed class CreateBossCardInstance : CommonEffectInstance
	{
		private readonly IBattleField _battleField;

		public CreateBossCardInstance(IBattleField battleField, EffectInstanceParameters parameters) :
			base(parameters)
		{
			_battleField = battleField;
		}

		public override EffectType[] SupportedEffectTypes { get { return supportedEffectTypes; } }

		protected override void OnApply()
		{
			// The target side comes from the triggering event's additional info, not from the
			// effect's own target settings.
			var player = _battleField.GetSideModel(EffectEvent.TargetAdditionalInfo.BattleFieldSide).Player;

			// Two draws from the shared battle random source form the new card's object id; both
			// are drawn before the loop, so they are consumed even when no card is created.
			var a = BattleRandom.Instance.Next(0, Int32.MaxValue);
			var b = BattleRandom.Instance.Next(0, Int32.MaxValue);
			var objId = new Motor.Shared.ObjectId(a, b);
			var effect = (CreateBossCardEffect)Effect;
			// The shuffle's result is not used, so the list is reordered in place; the first spell
			// not yet in hand is then a random pick.
			effect.Spells.Shuffle();
			for (var i = 0; i < effect.Spells.Count; i++)
			{
				var spellId = effect.Spells[i].Id;
				// Null hand slots and unit cards are skipped; a card counts only if its spell's
				// base id matches.
				var cardInHandCount = player.HandCards.Count(card => card != null && card.GameCard.Spell != null &&
				                                                           card.GameCard.Spell.BaseId == spellId);
				if (cardInHandCount == 0)
				{
					var spellInfo = new UserSpell()
					{
						BaseId = spellId,
						Evolve = effect.Spells[i].Evolve,
						Id = objId
					};

					var gameSpell = App.Instance.GameFactory.CreateGameSpell(spellInfo);
					var gameCard = new GameCard(gameSpell);
					player.CreateHandCard(true, gameCard);
					// Stopping at the first match keeps the effect to at most one new card.
					break;
				}
			}
		}

		private readonly EffectType[] supportedEffectTypes = new[] { EffectType.CreateSpellCardBoss};
	}
}
