/*
 * Effect that makes the player on the effect holder's side draw as many cards as the effect's
 * Amount.
 */
using Minonix.Core.Logger;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Utils.Logger;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
	public sealed class DrawCardInstance : CommonEffectInstance
	{
		private readonly int _cardCount;
		private readonly IBattleField _battleField;

		public DrawCardInstance(IBattleField battleField, EffectInstanceParameters parameters) :
			base(parameters)
		{
			// The count is read once at construction. Zero or a negative value draws nothing,
			// since the loop never runs.
			_cardCount = parameters.Effect.Amount;
			_battleField = battleField;
		}

		public override EffectType[] SupportedEffectTypes => new[] {EffectType.DrawCard};

		protected override void OnApply()
		{
			for (int i = 0; i < _cardCount; i++)
			{
				// The side is looked up on every pass, so three cards mean three lookups and three
				// DrawCard calls.
				_battleField.GetSideModel(EffectEvent.EffectHolder.Model.BattleFieldSide)
					.Player.DrawCard(true);
			}
		}
	}
}
