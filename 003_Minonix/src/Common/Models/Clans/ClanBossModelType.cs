namespace Common.Models.Clans
{
    /// <summary>
    /// State of a clan boss in the clan's boss list.
    /// </summary>
    public enum ClanBossModelType
    {
        Locked,
        Ready,
        InProgress,
        Defeated
    }
}
