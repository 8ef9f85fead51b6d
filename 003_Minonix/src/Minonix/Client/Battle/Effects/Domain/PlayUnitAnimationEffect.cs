/*
 * Client effect that keeps the boss animation name from the model as Animation.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class PlayUnitAnimationEffect : TargetEffect
    {
        public readonly string Animation;

        public PlayUnitAnimationEffect(PlayBossAnimationEffect effect) : base(effect)
        {
            Animation = effect.BossAnimation;
        }
    }
}
