/*
 * Singleton that passes its OnUpdate on to subscribed listeners and, on release, disposes all of
 * them and forgets them; the list is created on the first Subscribe.
 */
using System.Collections.Generic;
using Minonix.Client.Core.MonoBehaviourEvents.Listeners;
using Minonix.Client.Core.Singleton;

namespace Minonix.Client.Core.MonoBehaviourEvents
{
    public class MonoBehaviourEventManager : MonoSingleton<MonoBehaviourEventManager>
    {
        private List<IUpdateListener> _updateListeners;

        public void Subscribe(IUpdateListener listener)
        {
            if (_updateListeners == null)
            {
                _updateListeners = new List<IUpdateListener>();
            }
            // Duplicates are allowed: a listener added twice is updated twice, and Remove drops
            // only its first entry.
            _updateListeners.Add(listener);
        }

        public void Unsubscribe(IUpdateListener listener)
        {
            _updateListeners.Remove(listener);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (_updateListeners == null)
            {
                // With no Subscribe yet there is no list and nothing to update.
                return;
            }

            for (int i = 0; i < _updateListeners.Count; i++)
            {
                _updateListeners[i].Update();
            }
        }

        protected override void OnReleaseResource()
        {
            if (_updateListeners == null)
            {
                return;
            }

            for (int i = 0; i < _updateListeners.Count; i++)
            {
                _updateListeners[i].Dispose();
            }
            // The list is cleared after disposal so later updates skip the disposed listeners.
            _updateListeners.Clear();
        }
    }
}
