namespace Motor.Model
{
    /// <summary>
    /// Level cap and upgrade cost of one rarity number.
    /// </summary>
    public interface IRarity
    {
        int MaxLvl { get; }
    }
}
