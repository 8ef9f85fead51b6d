/*
 * Copies a shared goal's fields into a client model whose progress fields, CurrentAmount and
 * IsCompleted, start as null and false.
 */
namespace Minonix.Client.Common.Models {
    using Minonix.Common.Models;

    public class HeroesGoal : Goal {
        public int? CurrentAmount { get; set; }
        public bool IsCompleted { get; set; }

        public HeroesGoal(Goal goal) {
            Coins = goal.Coins;
            Description = goal.Description;
            Gems = goal.Gems;
            Id = goal.Id;
            Name = goal.Name;
            OpenedGoalId = goal.OpenedGoalId;
            Spells = goal.Spells;
            Trigger = goal.Trigger;
            Units = goal.Units;
            Xp = goal.Xp;
        }
    }
}
