/*
 * Static lookup table from each listed SkillTriggerType to a SpellEffectDescription giving that
 * trigger's amount label and target types. The static constructor builds the table once before
 * first use, and readers reach it through Triggers.
 */
using System.Collections.Generic;
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public static class SkillTriggerList
    {
        static SkillTriggerList()
        {
            // Fourteen triggers are listed; only MatchingStones, CreatingCombo, ChampionHpBelow
            // and ChampionHpAbove set HasAmount with an AmountName, and only Guardian narrows
            // UnitTargetType from the Any default. Entries made with empty braces keep
            // SpellEffectDescription's defaults.
            Triggers = new Dictionary<SkillTriggerType, SpellEffectDescription>
            {
                {SkillTriggerType.Automatically, new SpellEffectDescription()},
                {SkillTriggerType.Dies, new SpellEffectDescription()},
                {SkillTriggerType.Summoned, new SpellEffectDescription()},
                {SkillTriggerType.Healed, new SpellEffectDescription()},
                {SkillTriggerType.HitBySpell, new SpellEffectDescription {TargetType = SpellEffectTargetType.Spells}},
                {SkillTriggerType.AttacksFriendlyChampion, new SpellEffectDescription()},
                {SkillTriggerType.AttacksThisGuardian, new SpellEffectDescription()},
                {SkillTriggerType.CastsSpell, new SpellEffectDescription()},
                {SkillTriggerType.MatchingStones, new SpellEffectDescription {HasAmount = true, AmountName = "Stones Number", TargetType = SpellEffectTargetType.Stones}},
                {SkillTriggerType.CreatingCombo, new SpellEffectDescription {HasAmount = true, AmountName = "Combos Number"}},
                {SkillTriggerType.ChampionHpBelow, new SpellEffectDescription {HasAmount = true, AmountName = "HP Below(%)"}},
                {SkillTriggerType.ChampionHpAbove, new SpellEffectDescription {HasAmount = true, AmountName = "HP Above(%)"}},
                {SkillTriggerType.Guardian, new SpellEffectDescription {TargetType = SpellEffectTargetType.Units, UnitTargetType = UnitTargetType.Guardian}},
                {SkillTriggerType.Critical, new SpellEffectDescription()}
            };
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an unlisted trigger type, while TryGetValue
        /// does not. The private setter blocks reassignment, but the dictionary and its entries
        /// stay mutable and shared by all readers.
        /// </summary>
        public static Dictionary<SkillTriggerType, SpellEffectDescription> Triggers { get; private set; }
    }
}
