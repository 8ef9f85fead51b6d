/*
 * Initializes the user profile and logs in with user data, each step with typed success and
 * failure callbacks.
 */
using System;
using Minonix.Client.Core.Domain;
using Motor.Protocol.Messages;

namespace Minonix.Client.Network.Proxy
{
    public interface ILoginProxy : IDisposable
    {
        void Init(Action<InitUserProfileSuccess> succeed, Action<InitUserProfileFail> failed);
        void Login(IUserData userData, Action<LoginSuccess> succeed, Action<LoginFail> failed);
    }
}
