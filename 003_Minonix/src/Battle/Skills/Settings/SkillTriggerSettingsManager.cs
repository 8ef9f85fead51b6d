using System.Collections.Generic;
using Battle.Skills.Settings.Checker;
using Battle.Skills.Settings.Domain;
using Minonix.Client.Battle.Effects.Animation;
using Motor.Model;
using Motor.Shared.Enums;

namespace Battle.Skills.Settings
{
    /// <summary>
    /// Maps each trigger type to the checker for its conditions. Types with no entry always pass.
    /// </summary>
    public class SkillTriggerSettingsManager
    {
        private Dictionary<SkillTriggerType, ISkillTriggerChecker> _skillTriggerSettingsCheckers;

        public SkillTriggerSettingsManager(IEffectAnimationManager animationManager)
        {
            // One checker instance serves two trigger types, both here and for the turn transition
            // below.
            var matchedStonesChecker = new MatchedStonesChecker(animationManager);
            var turnTransitionChecker = new TurnTransitionChecker(animationManager);

            _skillTriggerSettingsCheckers = new Dictionary<SkillTriggerType, ISkillTriggerChecker>()
            {
                { SkillTriggerType.Allies_Start_Turn,   turnTransitionChecker },
                { SkillTriggerType.Allies_End_Turn,     turnTransitionChecker },
                { SkillTriggerType.On_Unit_Died,        new DiesChecker(animationManager) },
                { SkillTriggerType.Allies_Match_Stones, matchedStonesChecker },
                { SkillTriggerType.Matches_N_Stones,    matchedStonesChecker },
                { SkillTriggerType.Automatically,       new AutomaticallyChecker(animationManager) },
                { SkillTriggerType.On_Unit_Heal,        new HealedChecker(animationManager) },
                { SkillTriggerType.On_Takes_Damage_From, new DamageReceivedChecker(animationManager) },
                { SkillTriggerType.Every_X_Turn_Start,  new AttacksChecker(animationManager) }
            };
        }

        /// <summary>
        /// With no checker registered for a trigger type this returns true, so adding a new trigger
        /// type without a checker fires it every time.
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
