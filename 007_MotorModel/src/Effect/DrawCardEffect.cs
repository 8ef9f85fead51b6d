using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Draws Amount cards.
    /// </summary>
    public class DrawCardEffect : BaseEffect
    {
        public override EffectType Type => EffectType.DrawCard;
        public int Amount { get; set; }
    }
}
