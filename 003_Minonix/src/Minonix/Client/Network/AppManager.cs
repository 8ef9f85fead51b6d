using System;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network.Environment;
using Minonix.Utils.Logger;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Network
{
    /// <summary>
    /// Holds the server environment the client talks to.
    /// </summary>
    public class AppManager : MonoSingleton<AppManager>
    {
        public IEnvironment Environment { get; private set; }

        /// <summary>
        /// environmentType is an IEnvironment class, e.g. typeof(DesignEnvironment).
        /// </summary>
        public void SwitchEnvironment(Type environmentType)
        {
            Environment = (IEnvironment)Activator.CreateInstance(environmentType);
            LogService.Log(this, LogType.Network, "Switch environment: {0}", Environment.Prefix);
        }
    }
}
