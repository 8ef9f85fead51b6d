/*
 * Read-write property contract for an achievement: text fields, Xp, Gems and Coins amounts, Spells
 * and Artifacts int lists, a GoalTrigger and a DifficultyType.
 */
using System.Collections.Generic;
using Minonix.Common.Models;
using Minonix.Common.Types;


namespace Minonix.Common.Interfaces
{
    public interface IAchievement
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

        DifficultyType Difficulty { get; set; }
    }
}
