/*
 * Pings the server every 60 seconds of real time while a session is open. The session opened and
 * closed events toggle _alive, and OnUpdate pings only when _alive is set and the deadline has
 * passed.
 */
using Minonix.Client.Core.Singleton;
using UnityEngine;
using JetBrains.Annotations;
using Motor.Client.Network.Event;

namespace Minonix.Client.Network
{
    public sealed class PingSingleton : MonoSingleton<PingSingleton>
    {
        private const float UpdateTime = 60f;

        private float _nextUpdate;
        private bool _alive;

        protected override void OnAwake()
        {
            base.OnAwake();

            // Sets the first deadline 60 s after Awake. If Awake runs at 5 s and a session opens
            // at 200 s, the stale 65 s deadline makes the next update ping at once.
            _nextUpdate = Time.realtimeSinceStartup + UpdateTime;
            _alive = false;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!_alive)
                return;

            if (_nextUpdate > Time.realtimeSinceStartup)
                return;

            NetworkManager.Instance.Ping();

            _nextUpdate = Time.realtimeSinceStartup + UpdateTime;
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            NetworkManager.Instance.SessionOpened += OnSessionOpened;
            NetworkManager.Instance.SessionClosed += OnSessionClosed;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            // Skips unsubscribing when no NetworkManager instance exists, avoiding a null
            // dereference.
            if (NetworkManager.Instance == null)
            {
                return;
            }

            NetworkManager.Instance.SessionOpened -= OnSessionOpened;
            NetworkManager.Instance.SessionClosed -= OnSessionClosed;
        }
        
        private void OnSessionOpened(SessionOpenedEvent sessionOpenedEvent)
        {
            _alive = true;
        }

        private void OnSessionClosed(SessionClosed sessionClosed)
        {
            _alive = false;
        }
    }
}
