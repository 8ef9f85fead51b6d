using System;
using Motor.Protocol.Authentication;

namespace Minonix.Client.Authorization
{
    /// <summary>
    /// A platform sign-in provider. ConnectService fails it after Timeout seconds without answer.
    /// </summary>
    public interface IAuth
    {
        float Timeout { get; }

        void Authenticate(Action<AuthenticationData> succeed, Action<string> failed);
    }
}
