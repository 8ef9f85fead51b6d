/*
 * Copies a shared achievement's fields into a client model whose extra progress fields start
 * unset: CurrentAmount null and IsCompleted false until other code sets them.
 */
namespace Minonix.Client.Common.Models {
    public class HeroesAchievement : Minonix.Common.Models.Achievement {
        public int? CurrentAmount { get; set; }
        public bool IsCompleted { get; set; }

        public HeroesAchievement(Minonix.Common.Models.Achievement achievement) {
            Coins = achievement.Coins;
            Description = achievement.Description;
            Gems = achievement.Gems;
            Id = achievement.Id;
            Name = achievement.Name;
            Spells = achievement.Spells;
            Trigger = achievement.Trigger;
            Units = achievement.Units;
            Xp = achievement.Xp;
            Difficulty = achievement.Difficulty;
        }
    }
}
