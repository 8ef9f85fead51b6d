/*
 * Builds one attack-bonus instance per targeted unit, computing the bonus separately for each.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances.Creators
{
    using Minonix.Client.Core;
    using Minonix.Common.Models;
    using Minonix.Common.Types;

    using Debug = UnityEngine.Debug;

    internal class AtkBonusEffectInstanceCreator : EffectInstanceCreator
    {
        public AtkBonusEffectInstanceCreator()
        {
        }

        /// <summary>
        /// The bonus is derived per unit because the percent form depends on that unit's BaseAtk,
        /// and DecreaseAtk negates it. For example, BaseAtk 40 with Amount 25 as a percent gives
        /// 10, or −10 for DecreaseAtk.
        /// </summary>
        public override IEffectInstance[] Create(SkillEvent skillEvent, int effectIndex)
        {
            var skillEffect = skillEvent.Skill.SkillEffects[effectIndex];

            var target = TargetSelector.GetTarget(skillEvent, effectIndex);
            var effectInstances = new AtkBonusEffectInstance[target.Units.Count];

            for (int i = 0; i < target.Units.Count; i++)
            {
                var unit = target.Units[i];

                var atkBonus = GetAtkBonus(unit, skillEffect.AmountValueType, skillEffect.Amount);
                if (skillEffect.EffectType == SpellEffectType.DecreaseAtk)
                {
                    atkBonus = -atkBonus;
                }

                effectInstances[i] = new AtkBonusEffectInstance(skillEvent, effectIndex, atkBonus, unit);
            }
            return effectInstances;
        }

        /// <summary>
        /// TextValue returns the amount as is. PercentValue divides by 100f before
        /// Utilites.RoundToInt so the fraction is kept until rounding (15 × 10 / 100f = 1.5). Any
        /// other type logs an error and yields 0.
        /// </summary>
        private int GetAtkBonus(Unit unit, AmountValueType type, int amount)
        {
            switch (type)
            {
                case AmountValueType.TextValue:
                    return amount;

                case AmountValueType.PercentValue:
                    return Utilites.RoundToInt(unit.BaseAtk * amount / 100f);

                default:
                    Debug.LogError(string.Format("Unhandled skill effect AmountValueType: {0}", type));
                    return 0;
            }
        }
    }
}
