using System;
using System.Collections.Generic;
using Com.Client.Common.Build;
using Newtonsoft.Json;
using UnityEngine;

namespace Minonix.Client.Common
{
    /// <summary>
    /// Build settings shipped with the client in the "BuildInfo" resource (JSON): platform,
    /// version, the environment the build starts in and each environment's server addresses.
    /// </summary>
    public class BuildInfo
    {
        private const string ResourceName = "BuildInfo";

        public PlatformType Platform { get; set; }

        public string BundleVersionName { get; set; }

        public int BundleVersionCode { get; set; }

        public string Build { get; set; }

        /// <summary>
        /// Full name of the IEnvironment class, e.g. "Minonix.Client.Network.Environment.DesignEnvironment".
        /// </summary>
        public string EnvironmentName { get; set; }

        /// <summary>
        /// Endpoints url and logger endpoint ("host:port") by environment prefix.
        /// </summary>
        public Dictionary<string, string> EndpointsUrls { get; set; }

        public Dictionary<string, string> LoggerEndpoints { get; set; }

        [JsonIgnore]
        public Type Environment
        {
            get { return Type.GetType(EnvironmentName); }
        }

        public static BuildInfo Load()
        {
            var asset = Resources.Load<TextAsset>(ResourceName);
            return JsonConvert.DeserializeObject<BuildInfo>(asset.text);
        }
    }
}
