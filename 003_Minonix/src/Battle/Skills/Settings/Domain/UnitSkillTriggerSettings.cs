/*
 * Settings base for triggers started by a unit. The initiator is fixed at construction, while
 * SkillHolder is reassigned to each candidate holder before its check.
 */
using Minonix.Client.Battle.Unit;

namespace Battle.Skills.Settings.Domain
{
    public class UnitSkillTriggerSettings : ISkillTriggerSettings
    {
        public IUnitController SkillInitiator { get; private set; }
        public IUnitController SkillHolder { get; set; }

        public UnitSkillTriggerSettings(IUnitController skillInitiator)
        {
            SkillInitiator = skillInitiator;
        }
    }
}
