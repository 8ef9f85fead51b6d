using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Makes the targets attack at once.
    /// </summary>
    public class CommandEffect : TargetEffect
    {
        public override EffectType Type => EffectType.Command;
    }
}
