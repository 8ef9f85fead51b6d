/*
 * Client effect that creates boss spell cards and keeps the model's spell list.
 */
using System.Collections.Generic;
using Motor.Model.Effect;
using Motor.Protocol.Messages;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class CreateBossCardEffect : Effect
    {
        public readonly List<SpellGameItem> Spells;

        public CreateBossCardEffect(CreateSpellCardBossEffect effect) : base(effect)
        {
            // The same list object as the model effect's is held here, not a copy.
            Spells = effect.Spells;
        }
    }
}
