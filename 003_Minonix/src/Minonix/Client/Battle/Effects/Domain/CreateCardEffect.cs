/*
 * Client effect that creates a unit card or a spell card and stores the card id and evolve value.
 * The level is set only for units.
 */
using Motor.Model.Effect;
using Motor.Protocol.Messages;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class CreateCardEffect : Effect
    {
        public readonly int CardId;

        public readonly int Level;

        public readonly int Evolve;

        /// <summary>
        /// The private constructor runs first to set CardId, then Level and Evolve are read from
        /// the unit.
        /// </summary>
        public CreateCardEffect(CreateUnitCardEffect effect) : this(effect, effect.Unit.Id)
        {
            Level = effect.Unit.Level;
            Evolve = effect.Unit.Evolve;
        }

        /// <summary>
        /// For a spell, Level keeps its default of 0.
        /// </summary>
        public CreateCardEffect(CreateSpellCardEffect effect) : this(effect, effect.Spell.Id)
        {
            Evolve = effect.Spell.Evolve;
        }

        private CreateCardEffect(BaseEffect effect, int cardId) : base(effect)
        {
            CardId = cardId;
        }
    }
}
