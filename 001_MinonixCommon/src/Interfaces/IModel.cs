namespace Minonix.Common.Interfaces
{
    /// <summary>
    /// Marks a design-model definition shared by client and server.
    /// </summary>
    public interface IModel
    {
    }
}
