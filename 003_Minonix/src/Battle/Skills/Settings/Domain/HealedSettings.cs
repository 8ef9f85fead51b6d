/*
 * Trigger settings for Healed skills, carrying only the unit healed by stones.
 */
using Minonix.Client.Battle.Unit;

namespace Battle.Skills.Settings.Domain
{
    public class HealedSettings : UnitSkillTriggerSettings
    {
        public HealedSettings(IUnitController skillInitiator) : base(skillInitiator)
        {
        }
    }
}
