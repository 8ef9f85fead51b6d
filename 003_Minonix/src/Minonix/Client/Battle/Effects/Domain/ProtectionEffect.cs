/*
 * Client protection effect that keeps the model's amount, value type and duration.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class ProtectionEffect : TargetEffect
    {
        public ProtectionEffect(Motor.Model.Effect.ProtectionEffect effect) : base(effect)
        {
            Amount = effect.Amount;
            AmountValue = effect.AmountValueType;
            Duration = effect.Duration;
        }
    }
}
