using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Deals Amount damage to the targets.
    /// </summary>
    public class DamageEffect : TargetEffect
    {
        public override EffectType Type => EffectType.Damage;
        public int Amount { get; set; }
        public AmountValueType AmountValueType { get; set; }
    }
}
