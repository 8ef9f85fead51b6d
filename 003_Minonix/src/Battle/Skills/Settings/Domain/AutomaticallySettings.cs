/*
 * Trigger settings for Automatically skills, carrying only the initiator, which may be null.
 */
using Minonix.Client.Battle.Unit;

namespace Battle.Skills.Settings.Domain
{
    public class AutomaticallySettings : UnitSkillTriggerSettings
    {
        public AutomaticallySettings(IUnitController skillInitiator)
            : base(skillInitiator) { }
    }
}
