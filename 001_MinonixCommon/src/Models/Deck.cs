/*
 * Holds a deck's unit and spell ids as string lists.
 */
using System.Collections.Generic;

namespace Minonix.Common.Models
{
    public class Deck
    {
        /// <summary>
        /// Both lists start empty, not null, so Add works at once.
        /// </summary>
        public Deck()
        {
            Units = new List<string>();
            Spells = new List<string>();
        }

        public List<string> Units { get; set; }

        public List<string> Spells { get; set; }
    }
}
