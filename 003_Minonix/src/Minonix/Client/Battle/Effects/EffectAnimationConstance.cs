/*
 * Holds the animation names for effects and skill triggers and maps each type to its default name.
 * GetDefaulAnimation for an effect type returns an empty string for types it does not list. The
 * overload for a trigger type falls back to Common.
 */
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects
{
    public static class EffectAnimationConstance
    {
        public const string Dmg = "dmg";

        public const string Hp = "hp";

        public const string Atk = "atk";

        public const string ReduceAtk = "reduce_atk";

        public const string Command = "command";

        public const string Deflect = "deflect";

        public const string Protection = "protection";

        public const string Freeze = "freeze";

        /// <summary>
        /// Silence and SkillSilence share this same name string.
        /// </summary>
        public const string Silence = "10_S_E_T1";

        public const string SkillSilence = "10_S_E_T1";

        public const string Shield = "shield";

        public const string Dies = "dies";

        public const string Common = "common";

        public const string Aura = "aura";

        /// <summary>
        /// Protection maps to Shield, not to the Protection name. Types not listed, such as Move,
        /// return an empty string.
        /// </summary>
        public static string GetDefaulAnimation(EffectType effectType)
        {
            string animationName = string.Empty;

            switch (effectType)
            {
                case EffectType.Attack:
                    animationName = Atk;
                    break;
                case EffectType.ReduceAttack:
                    animationName = ReduceAtk;
                    break;
                case EffectType.Healthpoints:
                    animationName = Hp;
                    break;
                case EffectType.Command:
                    animationName = Command;
                    break;
                case EffectType.Damage:
                    animationName = Dmg;
                    break;
                case EffectType.Deflect:
                    animationName = Deflect;
                    break;
                case EffectType.Protection:
                    animationName = Shield;
                    break;
                case EffectType.Freeze:
                    animationName = Freeze;
                    break;
                case EffectType.Silence:
                    animationName = Silence;
                    break;
                case EffectType.SkillSilence:
                    animationName = SkillSilence;
                    break;
                default:
                    break;
            }

            return animationName;
        }

        /// <summary>
        /// Dies gives Dies, Automatically gives Aura, and any other trigger gives Common.
        /// </summary>
        public static string GetDefaulAnimation(SkillTriggerType triggerType)
        {
            string animationName = Common;

            switch (triggerType)
            {
                case SkillTriggerType.Dies:
                    animationName = Dies;
                    break;
                case SkillTriggerType.Automatically:
                    animationName = Aura;
                    break;
                    default:
                    break;
            }

            return animationName;
        }
    }
}
