using Minonix.Client.Battle.Unit;

namespace Battle.Skills.Settings.Domain
{
    /// <summary>
    /// What a skill trigger is checked against; the resolver sets the unit holding the skill.
    /// </summary>
    public interface ISkillTriggerSettings
    {
        IUnitController SkillHolder { get; set; }
    }
}
