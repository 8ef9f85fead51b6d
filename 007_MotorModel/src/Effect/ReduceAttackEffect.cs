using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Lowers the targets' attack for Duration turns.
    /// </summary>
    public class ReduceAttackEffect : TargetEffect
    {
        public override EffectType Type => EffectType.ReduceAttack;
        public int AttackReduction { get; set; }
        public int Duration { get; set; }
        public AmountValueType AmountValueType { get; set; }
    }
}
