namespace Minonix.Common.Types
{
    /// <summary>
    /// Potential targets of unit
    /// </summary>
    public enum UnitTargetType
    {
        /// <summary>
        /// Potential targets of a unit.
        /// </summary>
        Guardian,
        Champion,
        Any
    }
}
