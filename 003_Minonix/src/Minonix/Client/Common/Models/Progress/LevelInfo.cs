/*
 * Holds the player's level and the XP bounds of that level; the default starts at level 1 with
 * bounds 0 and 1, and the other constructor copies the protocol message's values.
 */
namespace Minonix.Client.Common.Models.Progress
{
    public sealed class LevelInfo
    {
        public LevelInfo()
        {
            Level       = 1;
            LevelXp     = 0;
            NextLevelXp = 1;
        }

        public LevelInfo(global::Motor.Protocol.Messages.LevelInfo levelInfo)
        {
            Level       = levelInfo.CurrentLevel;
            LevelXp     = levelInfo.CurrentLevelXp;
            NextLevelXp = levelInfo.NextLevelXp;
        }

        public int Level { get; set; }

        public int LevelXp { get; set; }

        public int NextLevelXp { get; set; }
    }
}
