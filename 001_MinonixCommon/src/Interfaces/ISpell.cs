using System.Collections.Generic;

using Minonix.Common.Models;
using Minonix.Common.Types;

namespace Minonix.Common.Interfaces
{
    /// <summary>
    /// Spell definition: mana color and cost, effects and sell price.
    /// </summary>
    public interface ISpell: IModel
    {
        /// <summary>
        /// Unique Id of Spell
        /// </summary>
        int Id { get; set; }

        string Identifier { get; set; }

        /// <summary>
        /// Spell Name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Spell Rarity (number of stars)
        /// </summary>
        int Rarity { get; set; }

        /// <summary>
        /// Notes about spell
        /// </summary>
        string Notes { get; set; }

        /// <summary>
        /// Mana Color type (Fire, Air, Earth, etc.)
        /// </summary>
        ColorType ManaColor { get; set; }

        /// <summary>
        /// Amount of mana needed to cast the spell
        /// </summary>
        int ManaCost { get; set; }

        /// <summary>
        /// Spell Description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Effects applied when the spell is cast.
        /// </summary>
        List<SpellEffect> SpellEffects { get; set; }

        /// <summary>
        /// Ids of the champions this spell is tied to.
        /// </summary>
        List<int> BindToChampions { get; set; }

        /// <summary>
        /// Coins paid when a player sells the spell.
        /// </summary>
        int SellPrice { get; set; }
    }
}
