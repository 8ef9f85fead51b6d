using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Takes Amount mana from the chosen side.
    /// </summary>
    public class ReduceManaEffect : BaseEffect
    {
        public override EffectType Type => EffectType.ReduceMana;
        public int Amount { get; set; }
        public TargetSide TargetSide { get; set; }
        public FactionType FactionType { get; set; }
    }
}
