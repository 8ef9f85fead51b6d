using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Moves the targets to another place on the field.
    /// </summary>
    public class MoveEffect : TargetEffect
    {
        public override EffectType Type => EffectType.Move;
    }
}
