/*
 * Gives a unit a protection change for as long as a Protect effect lasts. Apply reads the effect's
 * amount and percent flag by index from the skill and passes them to the unit. Remove passes the
 * negated amount with the same flag, so the two calls cancel as long as the effect data does not
 * change between them.
 */
using Minonix.Common.Ext;
using Minonix.Common.Models;
using Minonix.Common.Types;

namespace Minonix.Client.Battle.Skills.EffectInstances
{
    internal class ProtectionEffectInstance : UnitStateEffectInstance
    {
        public ProtectionEffectInstance(SkillEvent skillEvent, int effectIndex, Unit unit) : base(skillEvent, effectIndex, unit)
        {
        }

        public override SpellEffectType[] SupportedEffectTypes
        {
            get { return new[] { SpellEffectType.Protect }; }
        }
        public override void Apply()
        {
            SpellEffect spellEffect = this.SkillEvent.Skill.SkillEffects[EffectIndex];
            bool perc = spellEffect.AmountValueType == AmountValueType.PercentValue;

            Unit.ChangeProtection(spellEffect.Amount, perc);
        }

        public override void Remove()
        {
            SpellEffect spellEffect = this.SkillEvent.Skill.SkillEffects[EffectIndex];
            bool perc = spellEffect.AmountValueType == AmountValueType.PercentValue;

            Unit.ChangeProtection(-spellEffect.Amount, perc);
        }
    }
}
