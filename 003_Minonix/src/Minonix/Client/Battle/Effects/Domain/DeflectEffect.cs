/*
 * Client deflect effect that keeps the model's amount, value type and duration.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class DeflectEffect : TargetEffect
    {
        public DeflectEffect(Motor.Model.Effect.DeflectEffect effect) : base(effect)
        {
            Amount = effect.Amount;
            AmountValue = effect.AmountValueType;
            Duration = effect.Duration;
        }
    }
}
