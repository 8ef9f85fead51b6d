/*
 * Progress of one goal by id; CurrentAmount may be null.
 */
namespace Minonix.Common.Models
{
    public class GoalStatus
    {
        public int GoalId { get; set; }

        public bool IsCompleted { get; set; }

        public int? CurrentAmount { get; set; }
    }
}
