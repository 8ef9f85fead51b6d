/*
 * Extension helpers that sort effect and trigger types into groups with fixed switch lists, turn
 * an effect amount into a value, and repair automatic skills. Any type a switch does not list
 * gives false. EffectManager relies on IsSingleton to decide how instances are undone. CheckAndFix
 * relies on IsContinuous to decide which effects an automatic skill may keep.
 */
using Minonix.Client.Core;
using Minonix.Common.Models;
using Minonix.Common.Types;
using UnityEngine;

namespace Minonix.Client.Battle.Skills
{
    internal static class Helpers
    {
        /// <summary>
        /// Lists the same five types as IsContinuous, so the two currently agree for every value.
        /// </summary>
        public static bool IsUnitStateEffect(this SpellEffectType effectType)
        {
            switch (effectType)
            {
                case SpellEffectType.Protect:
                case SpellEffectType.Freeze:
                case SpellEffectType.Chill:
                case SpellEffectType.AttackChange:
                case SpellEffectType.Ignite:
                    return true;
            }
            return false;
        }

        public static bool IsContinuous(this SpellEffectType effectType)
        {
            switch (effectType)
            {
                case SpellEffectType.Protect:
                case SpellEffectType.Freeze:
                case SpellEffectType.Chill:
                case SpellEffectType.AttackChange:
                case SpellEffectType.Ignite:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only Freeze is a singleton: all its instances on one unit share one state, which
        /// EffectManager undoes when the last of them goes.
        /// </summary>
        public static bool IsSingleton(this SpellEffectType effectType)
        {
            switch (effectType)
            {
                case SpellEffectType.Freeze:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For a skill with an automatic trigger, keeps only continuous effects that hit every
        /// unit. It forces their duration to zero, so they last until removed instead of counting
        /// down by turns. A null skill returns at once, and Trigger must not be null.
        /// </summary>
        public static void CheckAndFix(this Skill skill) 
        {
            if (skill == null)
            {
                return;
            }

            if (skill.Trigger.TriggerType == SkillTriggerType.Automatic)
            {
                // Walks from the end so that removing an effect does not skip the one after it.
                for (int i = skill.SkillEffects.Count - 1; i >= 0; i--)
                {
                    var effect = skill.SkillEffects[i];
                    if (!effect.EffectType.IsContinuous())
                    {
                        Debug.LogWarning(string.Format("[SKILLS] Not continuous effect '{0}' in automatically triggered skill {1}. Removing effect.", effect.EffectType, skill.Name));
                        skill.SkillEffects.Remove(effect);
                        continue;
                    }

                    if (effect.TargetAmount != TargetAmountType.EveryUnit)
                    {
                        Debug.LogWarning(string.Format("[SKILLS] TargetAmount != All '{0}' in automatically triggered skill {1}. Removing effect.", effect, skill.Name));
                        skill.SkillEffects.Remove(effect);
                        continue;
                    }

                    if (effect.Duration != 0)
                    {
                        Debug.LogWarning(string.Format("[SKILLS] Limited duration in effect '{0}' in automatically triggered skill {1}. Fixing.", effect, skill.Name));
                        effect.Duration = 0;
                    }
                }
            }
        }

        /// <summary>
        /// True for three trigger types only; every other trigger, including AttackDefence, is not
        /// private.
        /// </summary>
        public static bool IsPrivate(this SkillTriggerType triggerType) 
        {
            switch (triggerType)
            {
                case SkillTriggerType.OnDefence:
                case SkillTriggerType.OnActionStart:
                case SkillTriggerType.Passive:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Value returns amount as it is and ignores baseValue. Percent takes that percent of
        /// baseValue: base 250 and amount 30 give 7500 / 100 = 75. Any other type logs an error and
        /// yields 0. The product is formed in int before the float division, so it must fit an int.
        /// </summary>
        public static int GetAmount(int baseValue, AmountValueType type, int amount)
        {
            switch (type)
            {
                case AmountValueType.Value:
                    return amount;
                case AmountValueType.Percent:
                    float percAmount = baseValue * amount / 100f;
                    return percAmount.RoundToInt();
                default:
                    Debug.LogError(string.Format("Unhandled skill effect {1}: {0}", type, "AmountValueType"));
                    break;
            }
            return 0;
        }

        /// <summary>
        /// This and the three setting queries below return true only for AttackDefence.
        /// </summary>
        public static bool HasAdditionalSettings(this SkillTriggerType triggerType)
        {
            switch (triggerType)
            {
                case SkillTriggerType.AttackDefence:
                    return true;
            }
            return false;
        }

        public static bool HasSelfSetting(this SkillTriggerType triggerType)
        {
            switch (triggerType)
            {
                case SkillTriggerType.AttackDefence:
                    return true;
            }
            return false;
        }

        public static bool HasTargetSideSetting(this SkillTriggerType triggerType)
        {
            switch (triggerType)
            {
                case SkillTriggerType.AttackDefence:
                    return true;
            }
            return false;
        }

        public static bool HasFactionSetting(this SkillTriggerType triggerType)
        {
            switch (triggerType)
            {
                case SkillTriggerType.AttackDefence:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True for the eight listed types; every other type is treated as a unit effect by this
        /// test.
        /// </summary>
        public static bool IsNonUnitEffect(this SpellEffectType effectType)
        {
			switch (effectType)
            {
                case SpellEffectType.ChangeFieldPart:
                case SpellEffectType.DetoransationGrenade:
                case SpellEffectType.FireBoom:
                case SpellEffectType.FreezeDome:
                case SpellEffectType.PocketGrenade:
                case SpellEffectType.RayOfFrost:
                case SpellEffectType.TimeBomb:
                case SpellEffectType.TimeSegment:
                    return true;
            }
            return false;
        }
    }
}
