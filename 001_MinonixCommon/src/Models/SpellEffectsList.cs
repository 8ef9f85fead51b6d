/*
 * Static lookup table from each listed SpellEffectType to a SpellEffectDescription holding its
 * amount label, amount, duration and amount-type flags, and target types. The static constructor
 * builds it once before first use and readers reach it through Effects; SkillTriggerList uses the
 * same description type for skill triggers.
 */
using System.Collections.Generic;
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public static class SpellEffectsList
    {
        static SpellEffectsList()
        {
            // Twenty-one effects are listed. Thirteen target Units, Mana and ReduceMana target
            // Mana, Create, Remove and Chill target Stones, Spell and ProtectionFromSpell target
            // Spells, and Reshuffle targets None. HasDuration is set only for ATK, ReduceATK,
            // Freeze, Protection, Deflect and CriticalHit; CanChoseAmountType only for DMG, HP,
            // ATK, ReduceATK, Protection and Deflect. UnitTargetType is Guardian for ATK,
            // ReduceATK, Freeze, Command, ConterAttack and Move, Champion for Poison, and Any
            // otherwise. Freeze, Command, Move, Poison, Reshuffle and Silence have no amount.
            Effects = new Dictionary<SpellEffectType, SpellEffectDescription>
            {
                {SpellEffectType.DMG, new SpellEffectDescription{HasAmount = true, AmountName = "Damage", TargetType = SpellEffectTargetType.Units, CanChoseAmountType = true}},
                {SpellEffectType.HP, new SpellEffectDescription{HasAmount = true, AmountName = "HP", TargetType = SpellEffectTargetType.Units, CanChoseAmountType = true}},
                {SpellEffectType.ATK, new SpellEffectDescription{HasAmount = true, HasDuration = true, AmountName = "Attack Bonus", TargetType = SpellEffectTargetType.Units, UnitTargetType = UnitTargetType.Guardian, CanChoseAmountType = true}},
                {SpellEffectType.ReduceATK, new SpellEffectDescription{HasAmount = true, HasDuration = true, AmountName = "Attack Reducing", TargetType = SpellEffectTargetType.Units, UnitTargetType = UnitTargetType.Guardian, CanChoseAmountType = true}},
                {SpellEffectType.Freeze, new SpellEffectDescription{HasDuration = true,TargetType = SpellEffectTargetType.Units, UnitTargetType = UnitTargetType.Guardian}},
                {SpellEffectType.Command, new SpellEffectDescription{TargetType = SpellEffectTargetType.Units, UnitTargetType = UnitTargetType.Guardian}},
                {SpellEffectType.ConterAttack, new SpellEffectDescription{HasAmount = true, AmountName = "Times", TargetType = SpellEffectTargetType.Units, UnitTargetType = UnitTargetType.Guardian}},
                {SpellEffectType.Protection, new SpellEffectDescription{HasAmount = true, AmountName = "Protection", HasDuration = true, TargetType = SpellEffectTargetType.Units, CanChoseAmountType = true}},
                {SpellEffectType.Move, new SpellEffectDescription{TargetType = SpellEffectTargetType.Units, UnitTargetType = UnitTargetType.Guardian}},
                {SpellEffectType.Poison, new SpellEffectDescription{TargetType = SpellEffectTargetType.Units, UnitTargetType = UnitTargetType.Champion}},
                {SpellEffectType.Deflect, new SpellEffectDescription{HasAmount = true, AmountName = "Damage", HasDuration = true, TargetType = SpellEffectTargetType.Units, CanChoseAmountType = true}},
                {SpellEffectType.Mana, new SpellEffectDescription{HasAmount = true, AmountName = "Mana", TargetType = SpellEffectTargetType.Mana}},
                {SpellEffectType.ReduceMana, new SpellEffectDescription{HasAmount = true, AmountName = "Mana", TargetType = SpellEffectTargetType.Mana}},
                {SpellEffectType.Create, new SpellEffectDescription{HasAmount = true, AmountName = "Stones", TargetType = SpellEffectTargetType.Stones}},
                {SpellEffectType.Remove, new SpellEffectDescription{HasAmount = true, AmountName = "Stones", TargetType = SpellEffectTargetType.Stones}},
                {SpellEffectType.Chill, new SpellEffectDescription{HasAmount = true, AmountName = "Stones", TargetType = SpellEffectTargetType.Stones}},
                {SpellEffectType.Reshuffle, new SpellEffectDescription{TargetType = SpellEffectTargetType.None}},
                {SpellEffectType.Spell, new SpellEffectDescription{HasAmount = true, AmountName = "Bonus", TargetType = SpellEffectTargetType.Spells}},
                {SpellEffectType.ProtectionFromSpell, new SpellEffectDescription{HasAmount = true, AmountName = "Protection", TargetType = SpellEffectTargetType.Spells}},
                {SpellEffectType.CriticalHit, new SpellEffectDescription{HasAmount = true, AmountName = "Chance bonus", HasDuration = true, TargetType = SpellEffectTargetType.Units}},
                {SpellEffectType.Silence, new SpellEffectDescription{TargetType = SpellEffectTargetType.Units}}
            };
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an effect type not in the table, so a new
        /// SpellEffectType needs an entry here before code looks it up that way. The private setter
        /// stops reassignment, yet the dictionary and its description objects remain mutable and
        /// shared.
        /// </summary>
        public static Dictionary<SpellEffectType, SpellEffectDescription> Effects { get; private set; }
    }
}
