/*
 * Builds one critical-hit-chance instance per targeted unit, all carrying the same bonus.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances.Creators
{
    using Minonix.Client.Core;
    using Minonix.Common.Models;
    using Minonix.Common.Types;

    using Debug = UnityEngine.Debug;

    internal class CriticalHitChanceBonusEffectInstanceCreator : EffectInstanceCreator
    {
        public CriticalHitChanceBonusEffectInstanceCreator()
        {
        }

        public override IEffectInstance[] Create(SkillEvent skillEvent, int effectIndex)
        {
            var skillEffect = skillEvent.Skill.SkillEffects[effectIndex];

            var target = TargetSelector.GetTarget(skillEvent, effectIndex);
            // The effect's Amount is used directly and AmountValueType is not consulted, so a
            // percent-typed effect still passes the raw number.
            int bonus = skillEffect.Amount;
            var effectInstances = new CriticalHitChanceBonusEffectInstance[target.Units.Count];

            for (int i = 0; i < target.Units.Count; i++)
            {
                var unit = target.Units[i];
                effectInstances[i] = new CriticalHitChanceBonusEffectInstance(skillEvent, effectIndex, bonus, unit);
            }
            return effectInstances;
        }
    }
}
