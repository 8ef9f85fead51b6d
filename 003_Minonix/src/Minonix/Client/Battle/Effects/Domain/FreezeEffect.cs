/*
 * Client freeze effect that keeps only the model's duration.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class FreezeEffect : TargetEffect
    {
        public FreezeEffect(Motor.Model.Effect.FreezeEffect effect) : base(effect)
        {
            Duration = effect.Duration;
        }
    }
}
