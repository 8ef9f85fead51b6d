/*
 * Trigger settings for GetsDamage skills, carrying only the unit that received damage.
 */
using Minonix.Client.Battle.Unit;

namespace Battle.Skills.Settings.Domain
{
    public class DamageReceivedSettings : UnitSkillTriggerSettings
    {
        public DamageReceivedSettings(IUnitController skillInitiator)
            : base(skillInitiator) { }
    }
}
