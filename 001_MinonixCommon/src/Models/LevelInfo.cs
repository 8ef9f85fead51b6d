namespace Minonix.Common.Models
{
    /// <summary>
    /// Player level with the XP thresholds for this level and the next.
    /// </summary>
    public class LevelInfo
    {
        public int CurrentLevel { get; set; }

        public int CurrentLevelXP { get; set; }

        public int NextLevelXP { get; set; }
    }
}
