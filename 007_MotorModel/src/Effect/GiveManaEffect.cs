using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Gives Amount mana to the chosen side.
    /// </summary>
    public class GiveManaEffect : BaseEffect
    {
        public override EffectType Type => EffectType.GiveMana;
        public int Amount { get; set; }
        public TargetSide TargetSide { get; set; }
        public FactionType FactionType { get; set; }
    }
}
