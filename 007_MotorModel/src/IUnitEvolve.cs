namespace Motor.Model
{
    /// <summary>
    /// Rarity and stat weights, in percent, of one evolution stage.
    /// </summary>
    public interface IUnitEvolve
    {
        int Rarity { get; }
        int AtkWeight { get; }
        int HpWeight { get; }
        int RvvWeight { get; }
    }
}
