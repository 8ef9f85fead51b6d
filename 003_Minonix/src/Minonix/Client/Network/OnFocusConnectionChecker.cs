/*
 * On regaining focus, closes the session with a SessionTimeout reason if the device reports no
 * internet reachability, then pings in either case.
 */
using Minonix.Client.Core.Singleton;
using Motor.Protocol.Messages;

namespace Minonix.Client.Network
{
    public class OnFocusConnectionChecker : MonoSingleton<OnFocusConnectionChecker>
    {
        private void OnApplicationFocus(bool hasFocus)
        {
            if (!hasFocus) return;
            CheckConnection();
            NetworkManager.Instance.Ping();
        }

        private void CheckConnection()
        {
            // Any reachability other than NotReachable returns at once and leaves the session
            // open.
            if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable) return;
            var networkManager = NetworkManager.Instance;
            if (networkManager != null)
            {
                networkManager.CloseSession(SessionClosed.ReasonClosed.SessionTimeout);
            }
        }
    }
}
