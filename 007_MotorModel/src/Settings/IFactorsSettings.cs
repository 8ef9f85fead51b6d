using Motor.Shared.Enums;

namespace Motor.Model.Settings
{
    /// <summary>
    /// Element stat factors looked up by color.
    /// </summary>
    public interface IFactorsSettings
    {
        IElement GetElement(ColorType color);
    }
}
