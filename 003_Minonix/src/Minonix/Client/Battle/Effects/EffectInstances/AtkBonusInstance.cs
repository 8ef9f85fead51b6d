/*
 * Changes a unit's attack for as long as the effect lasts. Apply adds the bonus and remove
 * subtracts the same amount, so the two calls cancel each other out.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public sealed class AtkBonusInstance : UnitContinuousEffectInstance<AtkBonusParameters>
    {
        public AtkBonusInstance(AtkBonusParameters parameters, IEffectAnimationManager effectAnimationManager)
            : base(parameters, effectAnimationManager)
        {
            Bonus = parameters.Bonus;
        }

        public int Bonus { get; private set; }

        public override EffectType[] SupportedEffectTypes
        {
            // One class serves both raising and lowering attack with no branching, so the
            // direction comes only from the bonus value in the parameters.
            get { return new[] { EffectType.AtkBonus, EffectType.ReduceAtk }; }
        }

        protected override void OnApply()
        {
            Unit.ChangeAtkBonus(Bonus);
        }

        protected override void OnRemove()
        {
            Unit.ChangeAtkBonus(-Bonus);
        }
    }
}
