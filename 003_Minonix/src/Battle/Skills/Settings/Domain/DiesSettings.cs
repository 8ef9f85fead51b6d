/*
 * Trigger settings for Dies skills, carrying only the dying unit.
 */
using Minonix.Client.Battle.Unit;

namespace Battle.Skills.Settings.Domain
{
    public class DiesSettings : UnitSkillTriggerSettings
    {
        public DiesSettings(UnitController skillInitiator) : base(skillInitiator)
        {
        }
    }
}
