using Motor.Protocol.Messages;
using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Puts a card of this unit into play.
    /// </summary>
    public class CreateUnitCardEffect : BaseEffect
    {
        public override EffectType Type => EffectType.CreateUnitCard;
        public UnitGameItem Unit { get; set; }
    }
}
