/*
 * Applies and reverts a deflect value on one unit, reading its size from the skill effect.
 */
using Minonix.Common.Types;
namespace Minonix.Client.Battle.Skills.EffectInstances
{
    internal class DeflectEffectInstance : UnitStateEffectInstance
    {
        public DeflectEffectInstance(SkillEvent skillEvent, int effectIndex, Unit unit)
            : base(skillEvent, effectIndex, unit)
        {
        }
        public override SpellEffectType[] SupportedEffectTypes { get { return new[] { SpellEffectType.Deflect }; } }

        /// <summary>
        /// Nothing is stored; Amount and the percent flag are read on each call, so Apply and
        /// Remove use the same values with opposite sign. For example, 15 as a percent gives
        /// ChangeDeflect(15, true) and later ChangeDeflect(-15, true).
        /// </summary>
        public override void Apply()
        {
            var skillEffect = SkillEvent.Skill.SkillEffects[EffectIndex];
            var isPercentage = skillEffect.AmountValueType == AmountValueType.PercentValue;
            Unit.ChangeDeflect(skillEffect.Amount, isPercentage);
        }
        public override void Remove()
        {
            var skillEffect = SkillEvent.Skill.SkillEffects[EffectIndex];
            var isPercentage = skillEffect.AmountValueType == AmountValueType.PercentValue;
            Unit.ChangeDeflect(-skillEffect.Amount, isPercentage);
        }
    }
}
