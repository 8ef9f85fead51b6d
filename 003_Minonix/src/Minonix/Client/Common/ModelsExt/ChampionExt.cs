/*
 * Fraction of the current level completed: with level start 100, next level 300 and 150 XP it
 * returns 0.25, and 1 when next-level XP is zero or less.
 */
using Minonix.Client.Common.Models;

namespace Minonix.Client.Common.ModelsExt {
    public static class ChampionExt {
        public static float XpProgress(this GameChampion gameChampion) {
            var progress = gameChampion.User.Level.NextLevelXP <= 0
                           ? 1
                           : (float) (gameChampion.User.XP - gameChampion.User.Level.CurrentLevelXP)
                             / (gameChampion.User.Level.NextLevelXP - gameChampion.User.Level.CurrentLevelXP);

            return progress;
        }
    }
}
