using System;
using System.Collections.Generic;
using Minonix.Client.SocialNetwork.Data.Models;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Minonix.Client.SocialNetwork.Interfaces
{
    /// <summary>
    /// The social network as the game uses it; Dispatcher is the social context's dispatcher, on
    /// which the outcome events (LOGIN_SUCCESS, REQUEST_SUCCESS ...) arrive.
    /// </summary>
    public interface ISocialServiceApi
    {
        IEventDispatcher Dispatcher { get; }

        void Init(string appId);

        void Login(Action complete, Action cancel, Action error);

        void Logout();

        void GetUserAndFriends(Action<IUserVO, List<IInvitableUserVo>, List<IInvitableUserVo>> complete, Action error);

        void SendRequest(RequestVo request, Action<string> complete, Action cancel, Action error);

        void GetUsers(List<string> ids, Action<List<IUserVO>> complete);
    }
}
