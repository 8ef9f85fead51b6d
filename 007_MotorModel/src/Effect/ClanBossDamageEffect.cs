using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Damage dealt by a clan boss, played with the boss animation.
    /// </summary>
    public class ClanBossDamageEffect : TargetEffect
    {
        public override EffectType Type => EffectType.ClanBossDamage;
        public int Amount { get; set; }
        public AmountValueType AmountValueType { get; set; }
        public string BossAnimation { get; set; }
    }
}
