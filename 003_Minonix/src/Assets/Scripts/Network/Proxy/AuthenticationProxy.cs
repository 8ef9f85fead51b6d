/*
 * Declares a proxy class whose only member is an empty constructor.
 */
using UnityEngine;

namespace Assets.Scripts.Network.Proxy
{
    class AuthenticationProxy
    {
        public AuthenticationProxy()
        {
            
        }        
    }
}
