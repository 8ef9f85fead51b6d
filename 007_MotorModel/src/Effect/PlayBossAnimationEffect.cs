using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Plays a boss animation on the targets.
    /// </summary>
    public class PlayBossAnimationEffect : TargetEffect
    {
        public override EffectType Type => EffectType.PlayBossAnimation;
        public string BossAnimation { get; set; }
    }
}
