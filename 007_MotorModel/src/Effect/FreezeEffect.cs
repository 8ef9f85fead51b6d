using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Freezes the targets for Duration turns.
    /// </summary>
    public class FreezeEffect : TargetEffect
    {
        public override EffectType Type => EffectType.Freeze;
        public int Duration { get; set; }
    }
}
