/*
 * Client effect for attack changes. An attack increase and an attack reduction both end up in the
 * same fields. The bonus or the reduction value is stored unchanged in Amount, so the kind is told
 * apart by EffectType from the base.
 */
using Motor.Model.Effect;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class AttackBonusEffect : TargetEffect
    {
        public AttackBonusEffect(AttackEffect effect) : this(effect, effect.AttackBonus, effect.Duration,
            effect.AmountValueType)
        {
        }

        /// <summary>
        /// AttackReduction is copied into Amount as is; its sign is not changed here.
        /// </summary>
        public AttackBonusEffect(ReduceAttackEffect effect)
            : this(effect, effect.AttackReduction, effect.Duration, effect.AmountValueType)
        {
        }

        private AttackBonusEffect(Motor.Model.Effect.TargetEffect effect, int attackBonus, int duration, AmountValueType valueType) :
            base(effect)
        {
            Amount = attackBonus;
            AmountValue = valueType;
            Duration = duration;
        }
    }
}
