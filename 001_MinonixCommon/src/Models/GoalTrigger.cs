/*
 * Condition of a goal: a GoalTriggerType with two integer amounts.
 */
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public class GoalTrigger
    {
        public GoalTriggerType TriggerType { get; set; }

        public int Amount1 { get; set; }

        public int Amount2 { get; set; }
    }
}
