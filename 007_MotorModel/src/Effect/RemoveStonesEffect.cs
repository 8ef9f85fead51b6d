using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Removes Amount stones of StoneColor from the board.
    /// </summary>
    public class RemoveStonesEffect : BaseEffect
    {
        public override EffectType Type => EffectType.RemoveStones;
        public int Amount { get; set; }
        public StoneColorType StoneColor { get; set; }
    }
}
