/*
 * Describes one spell evolve stage: its rarity, artifact costs, mana cost, identifier and
 * description text, the effects it applies, and the minimum hero level.
 */
using System.Collections.Generic;
using Motor.Model.Effect;

namespace Motor.Model
{
    public class SpellEvolve
    {
        public int Order { get; set; }
        public int Rarity { get; set; }
        public List<EvolveArtifact> Artifacts { get; set; }
        public int ManaCost { get; set; }
        public string Identifier { get; set; }
        public string Description { get; set; }
        public List<BaseEffect> SpellEffects { get; set; }
        public int MinHeroLevel { get; set; }
    }
}
