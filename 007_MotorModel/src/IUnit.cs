using Motor.Shared.Enums;

namespace Motor.Model
{
    /// <summary>
    /// A unit's color and its evolution stages, enough to compute its stats.
    /// </summary>
    public interface IUnit
    {
        ColorType Element { get; }
        IUnitEvolve GetEvolve(int order);
    }
}
