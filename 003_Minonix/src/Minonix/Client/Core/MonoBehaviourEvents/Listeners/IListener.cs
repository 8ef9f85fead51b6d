namespace Minonix.Client.Core.MonoBehaviourEvents.Listeners
{
    /// <summary>
    /// Marks an object that MonoBehaviourEventManager calls back.
    /// </summary>
    public interface IListener
    {
    }
}
