/*
 * Continuous effect that freezes its unit when applied and unfreezes it when removed.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
	public sealed class FreezeInstance : UnitContinuousEffectInstance<UnitInstanceParameters>
	{
		public FreezeInstance(UnitInstanceParameters parameters,
			IEffectAnimationManager effectAnimationManager)
			: base(parameters, effectAnimationManager) {}

		public override EffectType[] SupportedEffectTypes => new[] {EffectType.Freeze};

		protected override void OnApply()
		{
			Unit.SetFrozen(true);
		}

		protected override void OnRemove()
		{
			// Removal undoes the apply by passing false to the same setter on the unit.
			Unit.SetFrozen(false);
		}
	}
}
