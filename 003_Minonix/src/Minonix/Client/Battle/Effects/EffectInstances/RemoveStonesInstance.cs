/*
 * Destroys stones on the stone board, filtered by the effect's target stone color if one is set,
 * and limited by the effect's amount unless the target amount is All.
 */
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Common.ModelsExt;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
	public sealed class RemoveStonesInstance : CommonEffectInstance
	{
		public RemoveStonesInstance(EffectInstanceParameters parameters) : base(parameters) {}

		public override EffectType[] SupportedEffectTypes => new[] {EffectType.RemoveStones};

		protected override void OnApply()
		{
			var color = Effect.TargetSettings.StoneColor.GetStoneColor();
			// When the color setting yields no color, the predicate is null. Otherwise it matches
			// only stones of that color.
			var predicate = color.HasValue
				? (System.Predicate<GridStone>) (stone => stone.Model.Color == color.Value)
				: null;

			// The count is 0 when the target amount is All and Effect.Amount otherwise, such as 3.
			// Zero is the value this code sends to DestroyStones for All.
			var countOfRemoves =
				Effect.TargetSettings.TargetAmount == TargetAmountType.All
					? 0
					: Effect.Amount;

			BattleGame.Instance.StoneBoardController.DestroyStones(predicate,
				countOfRemoves, false);
		}
	}
}
