/*
 * Works out which units one effect of a skill hits. GetTarget collects units from the holder's
 * side, the enemy side or both, filtered by target type and, optionally, by faction. It then drops
 * the holder and dead units, and narrows the list to one random unit or to the event's specific
 * target. Self effects skip all of this.
 */
using System;
using Minonix.Client.UI.Controls.Battle;
using Minonix.Common.Models;
using Minonix.Common.Types;

namespace Minonix.Client.Battle.Skills
{
    internal static class TargetSelector
    {
        public static EffectTarget GetTarget(SkillEvent skillEvent, int effectIndex)
        {
            var holder = skillEvent.SkillHolder;
            var effect = skillEvent.Skill.SkillEffects[effectIndex];
            var target = new EffectTarget();

            // селф
            if (effect.IsSelf)
            {
                // A self effect aimed at another unit gives an empty list but still reports
                // IsSelf.
                target.IsSelf = true;
                if (skillEvent.SpecificTarget == null || skillEvent.SpecificTarget == holder)
                {
                    target.Units.Add(holder);
                }
                return target;
            }

            Predicate<Unit> factionFilter = null;
            // The faction filter applies only to unit targets with one particular faction; it
            // skips leaders and compares each unit's element with the faction's color. When no
            // color maps, the filter stays null and no faction narrowing happens.
            if (effect.TargetType == UnitTargetType.Unit && effect.FactionType != FactionType.EveryFaction)
            {
                var faction = GetColorFromFaction(effect.FactionType);
                if (faction != null)
                {
                    factionFilter = unit => !unit.IsLeader && unit.GameUnit.Base.Element == faction.Value;
                }
            }

            // OnlyEnemy skips the holder's side, OnlyAlly skips the other side, and any other
            // value collects both sides.
            if (effect.TargetSide != TargetSide.OnlyEnemy)
            {
                var units =
                    BattleGame.Instance.BattleField.GetUnits(effect.TargetType, holder.Player.IsLeftSide, factionFilter);
                target.Units.AddRange(units);
            }
            if (effect.TargetSide != TargetSide.OnlyAlly)
            {
                var units =
                    BattleGame.Instance.BattleField.GetUnits(effect.TargetType, !holder.Player.IsLeftSide, factionFilter); 
                target.Units.AddRange(units);
            }
            // The holder is taken out even from an ally-side result, so a non-self effect never
            // hits its own holder.
            target.Units.Remove(holder);
            target.Units.RemoveAll(unit => unit.CurrentHp <= 0);

            // Picks one random unit from every candidate on the chosen sides; a specific target is
            // picked by the narrowing below instead.
            if (effect.TargetAmount == TargetAmountType.Single && target.Units.Count > 0 && skillEvent.SpecificTarget == null)
            {
                if (target.Units.Count > 0)
                {
                    // With int arguments, Random.Range excludes the upper bound, so the index
                    // always falls within the list.
                    var random = target.Units[UnityEngine.Random.Range(0, target.Units.Count)];
                    target.Units.Clear();
                    target.Units.Add(random);
                }
            }

            // A Single effect with a specific target keeps that target when it is a candidate, and
            // has no units when it is not.
            if (skillEvent.SpecificTarget != null)
            {
                target.Units.RemoveAll(u => u != skillEvent.SpecificTarget);
            }

            return target;
        }

        /// <summary>
        /// Maps the four named factions to colors. EveryFaction and any unmapped value log an error
        /// and give null, which GetTarget treats as no filter.
        /// </summary>
        public static ColorType? GetColorFromFaction(FactionType faction)
        {
            switch (faction)
            {
                case FactionType.Undead:
                    return ColorType.Purple;
                case FactionType.Steampunk:
                    return ColorType.Yellow;
                case FactionType.Orcs:
                    return ColorType.Red;
                case FactionType.Demons:
                    return ColorType.Blue;
                case FactionType.EveryFaction:
                default:
                    UnityEngine.Debug.LogError(string.Format("Unable to convert faction '{0}' to ColorType", faction));
                    return null;
            }
        }
    }
}
