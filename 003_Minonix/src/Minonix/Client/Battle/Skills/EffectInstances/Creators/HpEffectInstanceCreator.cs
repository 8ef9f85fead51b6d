/*
 * Builds heal instances for the targeted units, all sharing one amount.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances.Creators
{
    using Minonix.Client.Core;
    using Minonix.Common.Models;
    using Minonix.Common.Types;

    using Debug = UnityEngine.Debug;

    internal class HpEffectInstanceCreator : EffectInstanceCreator
    {
        public HpEffectInstanceCreator()
        {
        }

        public override IEffectInstance[] Create(SkillEvent skillEvent, int effectIndex)
        {
            var skillEffect = skillEvent.Skill.SkillEffects[effectIndex];
            var target = TargetSelector.GetTarget(skillEvent, effectIndex);
            var effectInstances = new HpEffectInstance[target.Units.Count];

            // The percent form scales the skill holder's CurrentAtk, not any HP value: CurrentAtk
            // 20 with Amount 50 gives 10 for each target.
            var healAmount = GetHealAmount(skillEvent.SkillHolder, skillEffect.AmountValueType, skillEffect.Amount);

            for (int i = 0; i < target.Units.Count; i++)
            {
                var unit = target.Units[i];
                effectInstances[i] = new HpEffectInstance(skillEvent, effectIndex, healAmount, unit);
            }
            return effectInstances;
        }

        /// <summary>
        /// TextValue returns Amount unchanged; unknown types log an error and return 0, which
        /// yields instances that heal nothing.
        /// </summary>
        private int GetHealAmount(Unit skillHolder, AmountValueType type, int amount)
        {
            switch (type)
            {
                case AmountValueType.TextValue:
                    return amount;

                case AmountValueType.PercentValue:
                    return Utilites.RoundToInt(skillHolder.CurrentAtk * amount / 100f);

                default:
                    Debug.LogError(string.Format("Unhandled skill effect AmountValueType: {0}", type));
                    return 0;
            }
        }
    }
}
