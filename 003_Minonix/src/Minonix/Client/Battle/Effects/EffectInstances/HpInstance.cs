/*
 * One-shot effect that heals its unit by the HpAmount copied from the parameters at construction.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
	public sealed class HpInstance : UnitEffectInstance<HealInstanceParameters>
	{
		public HpInstance(HealInstanceParameters parameters,
			IEffectAnimationManager effectAnimationManager)
			: base(parameters, effectAnimationManager)
		{
			HpAmount = parameters.HpAmount;
		}

		public int HpAmount { get; private set; }
		public override EffectType[] SupportedEffectTypes => new[] {EffectType.Hp};

		protected override void OnApply()
		{
			// A leader whose champion is a ClanGameChampion is skipped, so the effect has no
			// result for it. Every other unit is healed.
			if (Unit.Model.IsLeader && Unit.Model.GameChampion is ClanGameChampion)
			{
				return;
			}

			Unit.Heal(HpAmount);
		}
	}
}
