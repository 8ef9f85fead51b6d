/*
 * Goal record used by Event and Journey, implementing IGoal: XP, gem and coin amounts, unit, spell
 * and artifact rewards, a GoalTrigger and an OpenedGoalId.
 */
using System.Collections.Generic;
using Minonix.Common.Interfaces;
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public class Goal : IGoal
    {
        public Goal() { }

        /// <summary>
        /// Units comes from the caller as UnitEvolve objects; every other value is read from the
        /// source goal, with Spells, Artifacts and Trigger assigned without copying.
        /// </summary>
        public Goal(IGoal goal, List<UnitEvolve> units)
        {
            Id = goal.Id;
            Name = goal.Name;
            Description = goal.Description;
            Xp = goal.Xp;
            Gems = goal.Gems;
            Coins = goal.Coins;
            Units = units;
            Spells = goal.Spells;
            Artifacts = goal.Artifacts;
            Trigger = goal.Trigger;
            OpenedGoalId = goal.OpenedGoalId;
        }

        public int Id { get; set; }
        
        public string Name { get; set; }

        public string Description { get; set; }

        public int Xp { get; set; }

        public int Gems { get; set; }

        public int Coins { get; set; }

        public List<UnitEvolve> Units { get; set; }

        public List<int> Spells { get; set; }

        public List<int> Artifacts { get; set; }

        public GoalTrigger Trigger { get; set; }

        public int OpenedGoalId { get; set; }
    }
}
