using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Gives the targets a harmful skill for Duration turns.
    /// </summary>
    public class AddSkillNegativeEffect : TargetEffect
    {
        public override EffectType Type => EffectType.AddSkillNegative;
        public int SkillId { get; set; }
        public int Duration { get; set; }
    }
}
