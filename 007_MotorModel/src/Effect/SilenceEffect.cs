using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Silences the targets for Duration turns.
    /// </summary>
    public class SilenceEffect : TargetEffect
    {
        public override EffectType Type => EffectType.Silence;
        public int Duration { get; set; }
    }
}
