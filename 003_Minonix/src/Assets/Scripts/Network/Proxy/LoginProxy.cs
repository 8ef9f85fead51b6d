/*
 * Keeps the MonoBehaviour passed to its constructor in a read-only field.
 */
using UnityEngine;

namespace Assets.Scripts.Network.Proxy
{
    class LoginProxy
    {
        private readonly MonoBehaviour _monoBehaviour;

        public LoginProxy(MonoBehaviour monoBehaviour)
        {
            _monoBehaviour = monoBehaviour;
        }
    }
}
