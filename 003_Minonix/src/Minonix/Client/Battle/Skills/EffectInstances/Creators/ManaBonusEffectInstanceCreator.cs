/*
 * Builds one mana-change instance per targeted unit. It picks a mana color from the effect's
 * faction and sizes the change from the current mana of that color in the unit's player's pool.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances.Creators
{
    using System;

    using Minonix.Client.Core;
    using Minonix.Common.Models;
    using Minonix.Common.Types;

    internal class ManaBonusEffectInstanceCreator : EffectInstanceCreator
    {
        public ManaBonusEffectInstanceCreator()
        {
        }

        public override IEffectInstance[] Create(SkillEvent skillEvent, int effectIndex)
        {
            var skillEffect = skillEvent.Skill.SkillEffects[effectIndex];
            var target = TargetSelector.GetTarget(skillEvent, effectIndex);
            var effectInstances = new ManaBonusEffectInstance[target.Units.Count];

            for (int i = 0; i < target.Units.Count; i++)
            {
                var unit = target.Units[i];

                // Select random color if Random FactionType
                ColorType? color = null;
                // Random picks independently per unit, so two targets can get different colors;
                // Range with int arguments excludes the upper bound, keeping the index inside the
                // enum values.
                if (skillEffect.FactionType == FactionType.Random)
                {
                    var values = Enum.GetValues(typeof(ColorType));
                    var index = UnityEngine.Random.Range(0, values.Length);
                    color = (ColorType)values.GetValue(index);
                }
                else
                {
                    color = TargetSelector.GetColorFromFaction(skillEffect.FactionType);
                }

                // When the faction maps to no color, the whole call returns null and the instances
                // already built are dropped.
                if (!color.HasValue)
                {
                    return null;
                }

                var amount = unit.Player.ManaPool.GetAmount(color.Value);
                // The base amount is that player's current mana of the chosen color, and
                // Common.Helpers.GetAmount combines it with the effect's Amount and value type;
                // BurnMana then negates the result.
                int bonus = Common.Helpers.GetAmount(amount, skillEffect.AmountValueType, skillEffect.Amount);

                if (skillEffect.EffectType == SpellEffectType.BurnMana)
                {
                    bonus = -bonus;
                }

                effectInstances[i] = new ManaBonusEffectInstance(skillEvent, effectIndex, unit, color.Value, bonus);
            }
            return effectInstances;
        }
    }
}
