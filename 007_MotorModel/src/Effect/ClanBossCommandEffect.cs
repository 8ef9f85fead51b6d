using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// A clan boss attack on the opposing champion.
    /// </summary>
    public class ClanBossCommandEffect : TargetEffect
    {
        public override EffectType Type => EffectType.ClanBossCommand;
        public int Amount { get; set; }
        public AmountValueType AmountValueType { get; set; }
    }
}
