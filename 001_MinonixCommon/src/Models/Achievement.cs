/*
 * Plain data holder for an achievement's rewards, trigger and difficulty, implementing
 * IAchievement. The copying constructor reads every value from another IAchievement except Units,
 * which the caller passes separately as a list of UnitEvolve, so unit rewards arrive already in
 * that concrete form.
 */
using System.Collections.Generic;
using Minonix.Common.Interfaces;
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public class Achievement : IAchievement
    {
        public Achievement() { }

        public Achievement(IAchievement achievement, List<UnitEvolve> units)
        {
            Id = achievement.Id;
            Name = achievement.Name;
            Description = achievement.Description;
            Xp = achievement.Xp;
            Gems = achievement.Gems;
            Coins = achievement.Coins;
            Spells = achievement.Spells;
            Trigger = achievement.Trigger;
            Difficulty = achievement.Difficulty;
            // Units is the only value not read from the source; Spells, Artifacts and Trigger are
            // assigned as the source returns them, without copying.
            Units = units;
            Artifacts = achievement.Artifacts;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int Xp { get; set; }

        public int Gems { get; set; }

        public int Coins { get; set; }

        public List<UnitEvolve>  Units { get; set; }

        public List<int>  Spells { get; set; }

        public List<int> Artifacts { get; set; }

        public GoalTrigger Trigger { get; set; }

        public DifficultyType Difficulty { get; set; }
    }
}
