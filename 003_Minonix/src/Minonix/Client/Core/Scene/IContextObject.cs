namespace Minonix.Client.Core.Scene
{
    /// <summary>
    /// An object a scene context holds, one per type.
    /// </summary>
    public interface IContextObject
    {
    }
}
