/*
 * Client health effect that keeps the model's amount and value type.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class HealthpointsEffect : TargetEffect
    {
        public HealthpointsEffect(Motor.Model.Effect.HealthpointsEffect effect) : base(effect)
        {
            Amount = effect.Amount;
            AmountValue = effect.AmountValueType;
        }
    }
}
