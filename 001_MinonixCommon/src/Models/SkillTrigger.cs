/*
 * Condition of a skill: a SkillTriggerType with an amount, target side, faction and a Self flag.
 */
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public class SkillTrigger
    {
        public SkillTriggerType TriggerType { get; set; }

        public int Amount { get; set; }

        public TargetSide TargetSide { get; set; }

        public FactionType FactionType { get; set; }

        public bool Self { get; set; }
    }
}
