/*
 * Trigger settings for an attack, holding the attacking initiator plus the unit it attacks, built
 * by SkillResolver when a unit attacks.
 */
using Minonix.Client.Battle.Unit;

namespace Battle.Skills.Settings.Domain
{
    public class AttacksSettings : UnitSkillTriggerSettings
    {
        public IUnitController TargetController { get; private set; }

        public AttacksSettings(UnitController skillInitiator, IUnitController targetController)
            : base(skillInitiator)
        {
            TargetController = targetController;
        }
    }
}
