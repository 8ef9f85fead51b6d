/*
 * An IAuth that reports success at once with null authentication data and never calls failed; its
 * Timeout is a fixed 5 seconds.
 */
using System;
using Motor.Protocol.Authentication;

namespace Minonix.Client.Authorization
{
    public sealed class UnknownAuth : IAuth
    {
        public float Timeout
        {
            get { return 5f; }
        }

        public UnknownAuth() : base()
        { }

        public void Authenticate(Action<AuthenticationData> succeed, Action<string> failed)
        {
            succeed.Invoke(null);
        }
    }
}
