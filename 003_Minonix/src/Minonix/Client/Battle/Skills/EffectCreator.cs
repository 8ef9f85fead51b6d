/*
 * Routes one skill effect to the creator registered for its SpellEffectType and returns the effect
 * instances that creator builds. The table is filled once in the constructor. IncreaseAtk and
 * DecreaseAtk share one creator, and AddMana and BurnMana share another; those creators read the
 * effect type themselves to flip the sign.
 */
namespace Minonix.Client.Battle.Skills
{
    using System.Collections.Generic;

    using Minonix.Client.Battle.Skills.EffectInstances;
    using Minonix.Client.Battle.Skills.EffectInstances.Creators;
    using Minonix.Common.Types;

    using Debug = UnityEngine.Debug;

    internal class EffectCreator
    {
        #region [Fields]

        /// <summary>
        /// Keys are effect types; a type with no entry makes CreateEffect return null.
        /// </summary>
        private Dictionary<SpellEffectType, EffectInstanceCreator> _creators;

        #endregion

        public EffectCreator()
        {
            var commonBonusEffectInstanceCreator = new AtkBonusEffectInstanceCreator();
            var manaBonusEffectInstanceCreator = new ManaBonusEffectInstanceCreator();

            _creators = new Dictionary<SpellEffectType, EffectInstanceCreator>
            {
                { SpellEffectType.IncreaseAtk, commonBonusEffectInstanceCreator },
                { SpellEffectType.DecreaseAtk, commonBonusEffectInstanceCreator },


                { SpellEffectType.AddProtection, new ProtectionEffectInstanceCreator() },
                { SpellEffectType.RemoveStones, new RemoveStonesEffectInstanceCreator() },
                { SpellEffectType.DMG, new DmgEffectInstanceCreator() },
                { SpellEffectType.ChangeHp, new HpEffectInstanceCreator() },
                { SpellEffectType.Command, new CommandEffectInstanceCreator() },
                { SpellEffectType.ChangeCriticalHitChance, new CriticalHitChanceBonusEffectInstanceCreator() },
                { SpellEffectType.AddMana, manaBonusEffectInstanceCreator },
                { SpellEffectType.BurnMana, manaBonusEffectInstanceCreator },
                { SpellEffectType.Freeze, new FreezeEffectInstanceCreator() },
                { SpellEffectType.Silence, new SilenceEffectInstanceCreator() },
                { SpellEffectType.Deflect, new DeflectEffectInstanceCreator() }
            };
        }
        /// <summary>
        /// Looks up the effect at effectIndex in the skill's list, so the index must be in range.
        /// An unregistered type returns null with a warning. Otherwise the creator's array is
        /// returned, which is empty when no units are targeted and can be null from the mana
        /// creator.
        /// </summary>
        public IEffectInstance[] CreateEffect(SkillEvent skillEvent, int effectIndex)
        {
            var skill = skillEvent.Skill;
            var effect = skill.SkillEffects[effectIndex];

            EffectInstanceCreator effectInstanceCreator;
            if (!_creators.TryGetValue(effect.EffectType, out effectInstanceCreator))
            {
                Debug.LogWarning(string.Format("[SKILLS] Creator for effect '{0}' isn't found.", effect.EffectType));
                return null;
            }

            var result = effectInstanceCreator.Create(skillEvent, effectIndex);
            return result;
        }
    }
}
