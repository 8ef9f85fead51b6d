using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Reflects Amount damage for Duration turns.
    /// </summary>
    public class DeflectEffect : TargetEffect
    {
        public override EffectType Type => EffectType.Deflect;
        public int Amount { get; set; }
        public AmountValueType AmountValueType { get; set; }
        public int Duration { get; set; }
    }
}
