/*
 * Continuous effect that adds protection to its unit while active and subtracts the same amount
 * when removed.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
	public sealed class ProtectionInstance : UnitContinuousEffectInstance<ProtectionParameters>
	{
		public readonly int Amount;
		public readonly bool IsPercent;

		public ProtectionInstance(ProtectionParameters parameters,
			IEffectAnimationManager effectAnimationManager)
			: base(parameters, effectAnimationManager)
		{
			// The amount and flag are copied once, so removal reverses exactly what apply added:
			// for example, apply +20 with the percent flag, then remove -20 with the percent flag.
			Amount = parameters.Amount;
			IsPercent = parameters.IsPercent;
		}

		public override EffectType[] SupportedEffectTypes => new[] {EffectType.Protection};

		protected override void OnApply()
		{
			Unit.Model.ChangeProtection(Amount, IsPercent);
		}

		protected override void OnRemove()
		{
			Unit.Model.ChangeProtection(-Amount, IsPercent);
		}
	}
}
