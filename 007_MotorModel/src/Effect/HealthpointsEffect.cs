using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Restores Amount health to the targets.
    /// </summary>
    public class HealthpointsEffect : TargetEffect
    {
        public override EffectType Type => EffectType.Healthpoints;
        public int Amount { get; set; }
        public AmountValueType AmountValueType { get; set; }
    }
}
