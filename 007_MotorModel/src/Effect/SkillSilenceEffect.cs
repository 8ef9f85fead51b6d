using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Blocks the targets' skills for Duration turns.
    /// </summary>
    public class SkillSilenceEffect : TargetEffect
    {
        public override EffectType Type => EffectType.SkillSilence;
        public int Duration { get; set; }
    }
}
