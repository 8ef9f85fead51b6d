using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Gives the targets a helpful skill for Duration turns.
    /// </summary>
    public class AddSkillPositiveEffect : TargetEffect
    {
        public override EffectType Type => EffectType.AddSkillPositive;
        public int SkillId { get; set; }
        public int Duration { get; set; }
    }
}
