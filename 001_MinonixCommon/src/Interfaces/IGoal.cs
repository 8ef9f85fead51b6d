/*
 * Goal contract with the same reward fields as IAchievement (Xp, Gems, Coins, Spells, Artifacts)
 * and a GoalTrigger, but with OpenedGoalId instead of a Difficulty.
 */
using System.Collections.Generic;

using Minonix.Common.Models;
using Minonix.Common.Types;

namespace Minonix.Common.Interfaces
{
    public interface IGoal
    {
        int Id { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        int Xp { get; set; }

        int Gems { get; set; }

        int Coins { get; set; }

        List<int> Spells { get; set; }

        List<int> Artifacts { get; set; }

        GoalTrigger Trigger { get; set; }

        int OpenedGoalId { get; set; }
    }
}
