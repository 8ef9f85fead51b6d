using System;

namespace Minonix.Client.Authorization.Strategies
{
    public interface IDeviceIdStrategy
    {
        void GetDeviceId(Action<string> callback);
    }
}
