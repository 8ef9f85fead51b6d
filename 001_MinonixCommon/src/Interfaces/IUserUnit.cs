namespace Minonix.Common.Interfaces
{
    /// <summary>
    /// A unit owned by a player.
    /// </summary>
    public interface IUserUnit : IGameUnit
    {
    }
}
