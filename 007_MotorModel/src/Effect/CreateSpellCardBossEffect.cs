using System.Collections.Generic;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// Puts a boss's spell cards into play.
    /// </summary>
    public class CreateSpellCardBossEffect : BaseEffect
    {
        public override EffectType Type => EffectType.CreateSpellCardBoss;
        public List<SpellGameItem> Spells { get; set; }
    }
}
