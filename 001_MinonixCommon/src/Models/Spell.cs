/*
 * Spell record implementing ISpell: identity, rarity, notes, mana colour and cost, a list of
 * SpellEffect entries, the champion ids in BindToChampions, and a sell price.
 */
using System.Collections.Generic;
using Minonix.Common.Interfaces;
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public class Spell : ISpell
    {
        public Spell() { }

        /// <summary>
        /// Copies all eleven properties from another ISpell; SpellEffects and BindToChampions are
        /// assigned without copying, so both objects hold the lists the source returned.
        /// </summary>
        public Spell(ISpell spell)
        {
            Id = spell.Id;
            Identifier = spell.Identifier;
            Name = spell.Name;
            Rarity = spell.Rarity;
            Notes = spell.Notes;
            ManaColor = spell.ManaColor;
            ManaCost = spell.ManaCost;            
            Description = spell.Description;
            SpellEffects = spell.SpellEffects;
            BindToChampions = spell.BindToChampions;
            SellPrice = spell.SellPrice;
        }

        public int Id { get; set; }

        public string Identifier { get; set; }

        public string Name { get; set; }

        public int Rarity { get; set; }

        public string Notes { get; set; }

        public int ManaCost { get; set; }

        public string Description { get; set; }

        public List<SpellEffect> SpellEffects { get; set; }

        public List<int> BindToChampions { get; set; }

        public int SellPrice { get; set; }

        public ColorType ManaColor { get; set; }
    }
}
