/*
 * Client effect for an incremental attack bonus. It stores the model's attack bonus as Amount,
 * together with its value type and duration.
 */
using Motor.Model.Effect;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class AttacIncrementalkBonusEffect : TargetEffect
    {
        public AttacIncrementalkBonusEffect(IncrementalAttackEffect effect)
            : this(effect, effect.AttackBonus, effect.Duration, effect.AmountValueType)
        {
        }

        /// <summary>
        /// The base constructor runs first, so these assignments come after the target settings are
        /// built.
        /// </summary>
        private AttacIncrementalkBonusEffect(Motor.Model.Effect.TargetEffect effect, int attackBonus, int duration,
            AmountValueType valueType) : base(effect)
        {
            Amount = attackBonus;
            AmountValue = valueType;
            Duration = duration;
        }
    }
}
