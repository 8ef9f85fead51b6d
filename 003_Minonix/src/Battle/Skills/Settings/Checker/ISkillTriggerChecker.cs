using Battle.Skills.Settings.Domain;
using Motor.Model;

namespace Battle.Skills.Settings.Checker
{
    /// <summary>
    /// Tells whether a skill trigger fires for the given settings.
    /// </summary>
    public interface ISkillTriggerChecker
    {
        bool Check(SkillTrigger skillTrigger, ISkillTriggerSettings skillTriggerSettings);
    }
}
