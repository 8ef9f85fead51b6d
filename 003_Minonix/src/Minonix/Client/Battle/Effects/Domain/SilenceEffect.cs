/*
 * Client silence effect that keeps only the model's duration.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class SilenceEffect : TargetEffect
    {
        public SilenceEffect(Motor.Model.Effect.SilenceEffect effect) : base(effect)
        {
            Duration = effect.Duration;
        }
    }
}
