using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Sets the mana cost of the chosen side's cards to NewCost.
    /// </summary>
    public class ChangeManaCostEffect : BaseEffect
    {
        public override EffectType Type => EffectType.ChangeManaCost;
        public int NewCost { get; set; }
        public TargetSide TargetSide { get; set; }
        public FactionType FactionType { get; set; }
    }
}
