/*
 * Carries the context of one skill use: the holder, the skill, the initiator, both sides' units
 * and an optional chosen target. EffectManager sets the holder and initiator to null when those
 * units are destroyed.
 */
using Minonix.Common.Models;

namespace Minonix.Client.Battle.Skills
{
    public class SkillEvent
    {
        public SkillEvent()
        {
        }

        public Unit SkillHolder { get; set; }

        public Skill Skill { get; set; }

        public Unit Initiator { get; set; }

        public Unit[] FriendlyUnits { get; set; }

        public Unit[] EnemyUnits { get; set; }

        public Unit SpecificTarget { get; set; }
    }
}
