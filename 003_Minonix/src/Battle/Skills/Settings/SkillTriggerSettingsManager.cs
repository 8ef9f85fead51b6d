/*
 * Routes a skill trigger to the checker registered for its trigger type, which decides from the
 * event's settings whether the skill fires. The checkers are built once in the constructor around
 * the shared effect animation manager. SkillResolver calls Check for each holder and each matching
 * skill.
 */
using System.Collections.Generic;
using Battle.Skills.Settings.Checker;
using Battle.Skills.Settings.Domain;
using Minonix.Client.Battle.Effects.Animation;
using Motor.Model;
using Motor.Shared.Enums;

namespace Battle.Skills.Settings
{
    public class SkillTriggerSettingsManager
    {
        private Dictionary<SkillTriggerType, ISkillTriggerChecker> _skillTriggerSettingsCheckers;

        public SkillTriggerSettingsManager(IEffectAnimationManager animationManager)
        {
            var matchedStonesChecker = new MatchedStonesChecker(animationManager);
            var turnTransitionChecker = new TurnTransitionChecker(animationManager);

            // StartOfTurn and EndOfTurn share one TurnTransitionChecker instance, and
            // MatchingStones and MatchingStonesGTE share one MatchedStonesChecker.
            _skillTriggerSettingsCheckers = new Dictionary<SkillTriggerType, ISkillTriggerChecker>()
            {
                { SkillTriggerType.StartOfTurn,         turnTransitionChecker },
                { SkillTriggerType.EndOfTurn,           turnTransitionChecker },
                { SkillTriggerType.Dies,                new DiesChecker(animationManager) },
                { SkillTriggerType.MatchingStones,      matchedStonesChecker },
                { SkillTriggerType.MatchingStonesGTE,   matchedStonesChecker },
                { SkillTriggerType.Automatically,       new AutomaticallyChecker(animationManager) },
                { SkillTriggerType.Healed,              new HealedChecker(animationManager) },
                { SkillTriggerType.GetsDamage,          new DamageReceivedChecker(animationManager) },
                { SkillTriggerType.Attacks,             new AttacksChecker(animationManager) }
            };
        }

        /// <summary>
        /// A trigger type with no entry, such as Summoned, Critical or StartOfBattle, is never
        /// vetoed, because a missing checker makes the result true.
        /// </summary>
        public bool Check<T>(SkillTrigger skillTrigger, T skillTriggerSettings)
            where T : ISkillTriggerSettings
        {
            ISkillTriggerChecker checker = null;
            _skillTriggerSettingsCheckers.TryGetValue(skillTrigger.TriggerType, out checker);

            return checker == null || checker.Check(skillTrigger, skillTriggerSettings);
        }
    }
}
