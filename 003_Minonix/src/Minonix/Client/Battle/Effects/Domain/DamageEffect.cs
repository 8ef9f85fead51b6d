/*
 * Client damage effect that keeps the model's amount and value type.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class DamageEffect : TargetEffect
    {
        public DamageEffect(Motor.Model.Effect.DamageEffect effect) : base(effect)
        {
            Amount = effect.Amount;
            AmountValue = effect.AmountValueType;
        }
    }
}
