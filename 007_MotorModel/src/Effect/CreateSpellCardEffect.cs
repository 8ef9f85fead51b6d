using Motor.Protocol.Messages;
using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Puts a card of this spell into play.
    /// </summary>
    public class CreateSpellCardEffect : BaseEffect
    {
        public override EffectType Type => EffectType.CreateSpellCard;
        public SpellGameItem Spell { get; set; }
    }
}
