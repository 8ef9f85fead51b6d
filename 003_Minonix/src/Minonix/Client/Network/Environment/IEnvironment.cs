/*
 * Provides the endpoints URL, logger endpoint, prefix and platform for the current environment.
 */
using Com.Client.Common.Build;

namespace Minonix.Client.Network.Environment
{
    public interface IEnvironment
    {
        string EndpointsUrl { get; }
        string LoggerEndpoint { get; }
        string Prefix { get; }
        PlatformType Platform { get; }
    }
}
