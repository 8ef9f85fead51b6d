namespace Motor.Model
{
    /// <summary>
    /// Stat factors, in percent, of units of one color.
    /// </summary>
    public interface IElement
    {
        int Atk { get; }
        int Hp { get; }
        int Rvv { get; }
    }
}
