/*
 * Defines a spell record with naming, a champion-spell flag, champion bindings, mana colour, sound
 * and animation fields. Its evolve stages carry mana cost, effects and a hero level gate.
 */
using System.Collections.Generic;
using Motor.Shared.Enums;

namespace Motor.Model
{
    public class Spell
    {
        public int Id { get; set; }
        public string Identifier { get; set; }
        public string Name { get; set; }
        public bool IsChampionSpell { get; set; }
        public List<SpellEvolve> Evolves { get; set; }
        public List<int> BindToChampions { get; set; }
        public string SoundId { get; set; }
        public ColorType ManaColor { get; set; }
        public string CommonAnimationId { get; set; }
        public bool MuteAnimationSound { get; set; }
    }
}
