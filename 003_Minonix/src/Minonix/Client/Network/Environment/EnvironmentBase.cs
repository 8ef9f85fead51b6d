using Com.Client.Common.Build;
using Minonix.Client.Common;

namespace Minonix.Client.Network.Environment
{
    /// <summary>
    /// An environment's addresses come from the build settings under its prefix; the variable
    /// GAME_ENDPOINTS_URL, when set, gives the endpoints url of every environment, and GAME_LOGGER_ENDPOINT
    /// ("host:port") its logger endpoint.
    /// </summary>
    public abstract class EnvironmentBase : IEnvironment
    {
        private readonly BuildInfo _buildInfo = BuildInfo.Load();

        public abstract string Prefix { get; }

        public string EndpointsUrl
        {
            get { return System.Environment.GetEnvironmentVariable("GAME_ENDPOINTS_URL") ?? _buildInfo.EndpointsUrls[Prefix]; }
        }

        public string LoggerEndpoint
        {
            get
            {
                string endpoint;
                _buildInfo.LoggerEndpoints.TryGetValue(Prefix, out endpoint);
                return System.Environment.GetEnvironmentVariable("GAME_LOGGER_ENDPOINT") ?? endpoint;
            }
        }

        public PlatformType Platform
        {
            get { return _buildInfo.Platform; }
        }
    }
}
