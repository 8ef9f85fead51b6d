/*
 * Builds damage instances for every targeted unit, all dealing one amount derived from the skill
 * holder.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances.Creators
{
    using Minonix.Client.Core;
    using Minonix.Common.Models;
    using Minonix.Common.Types;

    using Debug = UnityEngine.Debug;

    internal class DmgEffectInstanceCreator : EffectInstanceCreator
    {
        public DmgEffectInstanceCreator()
        {
        }

        public override IEffectInstance[] Create(SkillEvent skillEvent, int effectIndex)
        {
            var skillEffect = skillEvent.Skill.SkillEffects[effectIndex];
            var target = TargetSelector.GetTarget(skillEvent, effectIndex);
            var effectInstances = new DmgEffectInstance[target.Units.Count];

            // Computed once, outside the loop, from the caster's CurrentAtk rather than per
            // target, so every target takes the same damage.
            var dmgAmount = GetDmgAmount(skillEvent.SkillHolder, skillEffect.AmountValueType, skillEffect.Amount);

            for (int i = 0; i < target.Units.Count; i++)
            {
                var unit = target.Units[i];
                effectInstances[i] = new DmgEffectInstance(skillEvent, effectIndex, dmgAmount, unit);
            }
            return effectInstances;
        }

        /// <summary>
        /// For PercentValue, CurrentAtk 30 with Amount 150 gives 45. TextValue returns Amount
        /// unchanged, and other types log an error and give 0.
        /// </summary>
        private int GetDmgAmount(Unit attacker, AmountValueType type, int amount)
        {
            switch (type)
            {
                case AmountValueType.TextValue:
                    return amount;

                case AmountValueType.PercentValue:
                    return Utilites.RoundToInt(attacker.CurrentAtk * amount / 100f);

                default:
                    Debug.LogError(string.Format("Unhandled skill effect AmountValueType: {0}", type));
                    return 0;
            }
        }
    }
}
