/*
 * Holds at most one pending load-scene handler per context. PushHandler replaces any earlier
 * handler, and PopHandler returns it and clears the slot. Each handler is therefore taken once,
 * and later pops return null.
 */
namespace Minonix.Client.Scene
{
    public abstract class SceneContext : ISceneContext
    {
        private ILoadSceneHandler _handler;

        public void PushHandler(ILoadSceneHandler handler)
        {
            this._handler = handler;
        }

        public ILoadSceneHandler PopHandler()
        {
            var handler = _handler;
            _handler = null;
            return handler;
        }
    }
}
