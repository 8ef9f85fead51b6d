namespace Minonix.Client.Common
{
    /// <summary>
    /// Marks a view that a controller drives.
    /// </summary>
    public interface IView
    {
    }
}
