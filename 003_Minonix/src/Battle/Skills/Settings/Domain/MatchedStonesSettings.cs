/*
 * Trigger settings for stone matches, describing the player, the matched count and the stone color
 * rather than an initiating unit. SkillResolver sets SkillHolder on the same instance before it
 * checks each holder.
 */
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Unit;
using Motor.Shared.Enums;

namespace Battle.Skills.Settings.Domain
{
    public class MatchedStonesSettings : ISkillTriggerSettings 
    {
        public IPlayerController Player { get; private set; }
        public int Amount { get; private set; }
        public StoneColorType Color { get; private set; }
        public IUnitController SkillHolder { get; set; }

        public MatchedStonesSettings(IPlayerController player, int amount, StoneColorType color)
        {
            Player = player;
            Amount = amount;
            Color = color;
        }
    }
}
