/*
 * Continuous effect that raises its unit's deflect while active and takes the same amount back
 * when removed.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
	public sealed class DeflectInstance : UnitContinuousEffectInstance<UnitInstanceParameters>
	{
		public DeflectInstance(UnitInstanceParameters parameters,
			IEffectAnimationManager effectAnimationManager)
			: base(parameters, effectAnimationManager) {}

		public override EffectType[] SupportedEffectTypes => new[] {EffectType.Deflect};

		protected override void OnRemove()
		{
			// Removal passes the negated amount with the same percent flag, so apply +10 then
			// remove -10 cancel out. Any AmountValue other than Percents counts as a flat number.
			bool isPercent = (Effect.AmountValue == AmountValueType.Percents);
			Unit.Model.ChangeDeflect(-Effect.Amount, isPercent);
		}

		protected override void OnApply()
		{
			bool isPercent = (Effect.AmountValue == AmountValueType.Percents);
			Unit.Model.ChangeDeflect(Effect.Amount, isPercent);
		}
	}
}
