using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Raises the targets' attack for Duration turns.
    /// </summary>
    public class AttackEffect : TargetEffect
    {
        public override EffectType Type => EffectType.Attack;
        public int AttackBonus { get; set; }
        public int Duration { get; set; }
        public AmountValueType AmountValueType { get; set; }
    }
}
