/*
 * One-shot effect that deals a damage value, fixed at construction from its parameters, to its
 * target unit.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
	public sealed class DmgInstance : UnitEffectInstance<DmgParameters>
	{
		public DmgInstance(DmgParameters parameters,
			IEffectAnimationManager effectAnimationManager)
			: base(parameters, effectAnimationManager)
		{
			// The damage comes from DmgParameters.Damage, not from Effect.Amount, so the creator
			// decides the number.
			Dmg = parameters.Damage;
		}

		public int Dmg { get; private set; }
		public override EffectType[] SupportedEffectTypes => new[] {EffectType.Dmg};

		protected override void OnApply()
		{
			Unit.Damage(Dmg, true, false, null);
		}
	}
}
