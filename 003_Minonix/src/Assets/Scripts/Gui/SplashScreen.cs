/*
 * Starts the game from the splash scene. It logs startup, switches AppManager to the environment
 * named in the build info, loads the map, and creates guest user data from that environment's
 * prefix.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Client.Scene;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using UnityEngine;

namespace Assets.Scripts.Gui
{
    public class SplashScreen : MonoBehaviour
    {
        /// <summary>
        /// Runs once for the type, before the first SplashScreen is used. It adds a process-wide
        /// callback that accepts a server certificate only when no SSL policy errors are reported.
        /// </summary>
        static SplashScreen()
        {
            System.Net.ServicePointManager.ServerCertificateValidationCallback +=
                (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
        }

        // Use this for initialization
        void Start()
        {
            LogService.Log(this, Minonix.Core.Logger.LogType.Authentication, "Initialize game");

            var buildInfo = App.Instance.BuildInfo;
            App.Instance.IsDebug = false;

            LogService.Log(this, Minonix.Core.Logger.LogType.Authentication, "Current environment: {0}", buildInfo.Environment);

            // Switching happens before the guest data is created, so the Environment.Prefix read
            // below is the one for the build's environment.
            MonoSingleton<AppManager>.Instance.SwitchEnvironment(buildInfo.Environment);

            MonoSingleton<SceneLoader>.Instance.LoadMap();
            App.Instance.UserData.InitializeGuestData(MonoSingleton<AppManager>.Instance.Environment.Prefix);
        }
    }
}
