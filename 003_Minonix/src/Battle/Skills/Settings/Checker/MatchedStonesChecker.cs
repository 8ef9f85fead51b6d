/*
 * Decides whether a stone match fires a skill trigger. A player filter runs first, then a colour
 * and amount test chosen by trigger type, and any other trigger type is rejected.
 */
using Minonix.Client.Battle.Effects.Animation;
using Battle.Skills.Settings.Domain;

namespace Battle.Skills.Settings.Checker
{
    using Motor.Shared.Enums;

    public class MatchedStonesChecker : SkillTriggerChecker<MatchedStonesSettings>
    {
        public MatchedStonesChecker(IEffectAnimationManager effectAnimationManager)
            : base(effectAnimationManager)
        {
        }

        protected override bool Check(Motor.Model.SkillTrigger skillTrigger, MatchedStonesSettings settings)
        {
            if (skillTrigger.TriggerType == SkillTriggerType.MatchingStonesGTE)
            {
                // Only the GTE variant uses TargetSide, comparing the holder's side with the side
                // of the player who matched.
                if (skillTrigger.TargetSide != TargetSide.All)
                {
                    bool isTheSameSideTarget = settings.SkillHolder.Player.BattleFieldSide == settings.Player.BattleFieldSide;
                    if (skillTrigger.TargetSide == TargetSide.Friend && !isTheSameSideTarget ||
                        skillTrigger.TargetSide == TargetSide.Enemy && isTheSameSideTarget)
                    {
                        return false;
                    }
                }
            }
            else
            {
                // Every other trigger type requires the matching player to be the very same object
                // as the holder's player.
                if (!ReferenceEquals(settings.SkillHolder.Player, settings.Player))
                {
                    return false;
                }
            }

            if (skillTrigger.TriggerType == SkillTriggerType.MatchingStones)
            {
                return settings.Color == skillTrigger.StoneColor && settings.Amount == skillTrigger.Amount;
            }

            if (skillTrigger.TriggerType == SkillTriggerType.MatchingStonesGTE)
            {
                // Example: a trigger Amount of 3 and a match of 4 stones of the trigger colour
                // passes here, but fails the exact MatchingStones test above.
                return settings.Color == skillTrigger.StoneColor && settings.Amount >= skillTrigger.Amount;
            }

            return false;
        }
    }
}
