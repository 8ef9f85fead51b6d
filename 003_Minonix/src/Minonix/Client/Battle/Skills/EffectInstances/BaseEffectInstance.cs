/*
 * Common base for effect instances: it stores the skill event and effect index and checks them
 * during construction.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances
{
    using Minonix.Common.Types;

    using Debug = UnityEngine.Debug;

    public abstract class BaseEffectInstance : IEffectInstance
    {
        #region [Public Properties]
        public abstract SpellEffectType[] SupportedEffectTypes { get; }
        #endregion

        #region [Public Methods]
        public abstract void Apply();
        #endregion

        /// <summary>
        /// Invalid input is only logged, never thrown. A null event, an index outside the skill's
        /// effect list, or an effect type missing from SupportedEffectTypes each still produce an
        /// instance. The properties are set before any check, so they hold the passed values either
        /// way.
        /// </summary>
        protected BaseEffectInstance(SkillEvent skillEvent, int effectIndex)
        {
            SkillEvent = skillEvent;
            EffectIndex = effectIndex;

            if (skillEvent == null)
            {
                Debug.LogWarning("BaseEffectInstance ctor | skillEffect == null");
                return;
            }

            var effectCount = skillEvent.Skill.SkillEffects.Count;
            if (effectIndex < 0 || effectIndex >= effectCount)
            {
                Debug.LogWarning(string.Format("BaseEffectInstance ctor | Incorrect effectIndex = {0}, effectCount = {1}", effectIndex, effectCount));
                return;
            }

            var effectType = skillEvent.Skill.SkillEffects[effectIndex].EffectType;
            // SupportedEffectTypes is read here in the base constructor, so overrides run before
            // the derived constructor body and must not rely on fields it sets.
            var isSupported = System.Array.Exists(SupportedEffectTypes, e => e == effectType);
            if (!isSupported)
            {
                Debug.LogWarning(string.Format("Effect type '{0}' isn't supported by {1}", effectType, GetType().Name));
            }
        }

        #region [Public Properties]
        public SkillEvent SkillEvent { get; protected set; }
        public int EffectIndex { get; protected set; }
        #endregion
    }
}
