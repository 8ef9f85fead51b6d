/*
 * Wraps a spell or a unit as a playable card, copying its color, name, id and current mana cost.
 * For a unit, the cost is the current evolve's resurrection cost. Only the one of Spell and Unit
 * passed to the constructor is set, and Type records which one.
 */
using Minonix.Client.Common.Models;
using Motor.Shared;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Models
{
    public class GameCard
    {
        #region Constructors

        public GameCard(GameSpell spell)
        {
            Spell = spell;
            Type = GameCardType.Spell;
            Color = Spell.ManaColor;
            ManaCost = Spell.CurrentEvolve.ManaCost;
            Id = spell.Id;
            Name = spell.Name;
        }

        public GameCard(GameUnit unit)
        {
            Unit = unit;
            Type = GameCardType.Unit;
            Color = Unit.Color;
            if (Unit != null) ManaCost = Unit.CurrentEvolve.RessurectionCost;
            Id = unit.Id;
            Name = unit.Name;
        }

		public GameSpell Spell { get; private set; }

        public GameUnit Unit { get; private set; }

        #endregion

		#region Properties

        public GameCardType Type { get; private set; }

        public ColorType Color { get; private set; }

        /// <summary>
        /// Settable after construction, so a card's cost can differ from its evolve's.
        /// </summary>
        public int ManaCost { get; set; }

        public ObjectId Id { get; set; }

        public string Name { get; private set; }

        #endregion
    }
}
