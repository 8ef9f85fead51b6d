/*
 * Pairs total XP with the level bounds; Progress is the share of the current level done, so Xp 150
 * with LevelXp 100 and NextLevelXp 200 gives 0.5.
 */
namespace Minonix.Client.Common.Models.Progress
{
    public class UserProgress : IUserProgress
    {
        public UserProgress(int xp, LevelInfo levelInfo)
        {
            Xp        = xp;
            LevelInfo = levelInfo;
        }

        public LevelInfo LevelInfo { get; set; }

        public int Xp { get; set; }

        public float Progress
        {
            get
            {
                return (Xp - LevelInfo.LevelXp) / (float)(LevelInfo.NextLevelXp - LevelInfo.LevelXp);
            }
        }
    }
}
