using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Attack bonus that grows each turn for Duration turns.
    /// </summary>
    public class IncrementalAttackEffect : TargetEffect
    {
        public override EffectType Type => EffectType.IncrementalAttack;
        public int AttackBonus { get; set; }
        public int Duration { get; set; }
        public AmountValueType AmountValueType { get; set; }
    }
}
