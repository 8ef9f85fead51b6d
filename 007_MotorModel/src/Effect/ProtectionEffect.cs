using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Absorbs Amount damage for Duration turns.
    /// </summary>
    public class ProtectionEffect : TargetEffect
    {
        public override EffectType Type => EffectType.Protection;
        public int Amount { get; set; }
        public AmountValueType AmountValueType { get; set; }
        public int Duration { get; set; }
    }
}
