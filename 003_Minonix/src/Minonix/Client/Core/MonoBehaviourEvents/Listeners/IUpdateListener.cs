/*
 * A listener that has an Update callback and is IDisposable, so it can be disposed.
 */
namespace Minonix.Client.Core.MonoBehaviourEvents.Listeners
{
    public interface IUpdateListener : IListener, System.IDisposable
    {
        void Update();
    }
}
