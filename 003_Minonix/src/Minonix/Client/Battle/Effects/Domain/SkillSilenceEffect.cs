/*
 * Client skill silence effect that keeps only the model's duration.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class SkillSilenceEffect : TargetEffect
    {
        public SkillSilenceEffect(Motor.Model.Effect.SkillSilenceEffect effect) : base(effect)
        {
            Duration = effect.Duration;
        }
    }
}
