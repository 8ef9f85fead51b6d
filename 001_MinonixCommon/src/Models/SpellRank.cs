/*
 * One rank of a spell with its order, mana cost, description and effects.
 */
using System.Collections.Generic;

namespace Minonix.Common.Models
{
    /// <summary>
    /// Represents spell information for each level
    /// </summary>
    public class SpellRank
    {
        /// <summary>
        /// SpellEffects starts as an empty list, not null, so effects can be added at once.
        /// </summary>
        public SpellRank()
        {
            SpellEffects = new List<SpellEffect>();
        }

        public int Order { get; set; }

        public int ManaCost { get; set; }

        public string Description { get; set; }

        public List<SpellEffect> SpellEffects { get; set; }
    }
}
