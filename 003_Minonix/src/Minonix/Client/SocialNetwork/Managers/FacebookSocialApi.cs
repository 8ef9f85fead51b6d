using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Minonix.Client.SocialNetwork.Data.Models;
using Minonix.Client.SocialNetwork.Data.Statics;
using Minonix.Client.SocialNetwork.Facebook.Models;
using Minonix.Client.SocialNetwork.Facebook.Services;
using Minonix.Client.SocialNetwork.Interfaces;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Minonix.Client.SocialNetwork.Managers
{
    /// <summary>
    /// The social network on the Facebook SDK: login through FbLoginService, the user and friends
    /// and user lookups through the Graph API, invites and gifts as app requests.
    /// </summary>
    public class FacebookSocialApi : ISocialServiceApi
    {
        private const string UserAndFriendsQuery = "/me?fields=id,name,friends{id,name},invitable_friends{id,name,picture}";

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        public void Init(string appId)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(appId);
            }
        }

        public void Login(Action complete, Action cancel, Action error)
        {
            new FbLoginService { OnComplete = complete, OnCancel = cancel, OnError = error }.Call();
        }

        public void Logout()
        {
            FB.LogOut();
            SocialApiStatics.UserId = null;
            SocialApiStatics.AccessToken = null;
        }

        public void GetUserAndFriends(Action<IUserVO, List<IInvitableUserVo>, List<IInvitableUserVo>> complete, Action error)
        {
            FB.API(UserAndFriendsQuery, HttpMethod.GET, result =>
            {
                if (result == null || result.Error != null || result.ResultDictionary == null)
                {
                    error();
                    return;
                }

                var user = ReadUser(result.ResultDictionary);
                complete(user, ReadUsers(result.ResultDictionary, "friends"), ReadUsers(result.ResultDictionary, "invitable_friends"));
            });
        }

        /// <summary>
        /// On success the ids of the friends the request went to come back joined with commas.
        /// </summary>
        public void SendRequest(RequestVo request, Action<string> complete, Action cancel, Action error)
        {
            FB.AppRequest(request.Message, request.To, null, null, null, string.Empty, request.Title, result =>
            {
                if (result == null || result.Error != null)
                {
                    error();
                }
                else if (result.Cancelled || result.To == null)
                {
                    cancel();
                }
                else
                {
                    complete(string.Join(",", result.To.ToArray()));
                }
            });
        }

        /// <summary>
        /// Users the lookup does not return are left out; a failed lookup gives an empty list.
        /// </summary>
        public void GetUsers(List<string> ids, Action<List<IUserVO>> complete)
        {
            FB.API("/?fields=id,name&ids=" + string.Join(",", ids.ToArray()), HttpMethod.GET, result =>
            {
                var users = new List<IUserVO>();
                if (result != null && result.Error == null && result.ResultDictionary != null)
                {
                    foreach (var node in result.ResultDictionary.Values.OfType<IDictionary<string, object>>())
                    {
                        users.Add(ReadUser(node));
                    }
                }

                complete(users);
            });
        }

        private static FbUserFriendVO ReadUser(IDictionary<string, object> node)
        {
            object id, name, picture;
            node.TryGetValue("id", out id);
            node.TryGetValue("name", out name);
            var user = new FbUserFriendVO { Id = id as string, Name = name as string };
            if (node.TryGetValue("picture", out picture))
            {
                var data = Field(picture, "data");
                user.PhotoUrl = Field(data, "url") as string;
                user.IsSilhouette = Equals(Field(data, "is_silhouette"), true);
            }

            return user;
        }

        private static List<IInvitableUserVo> ReadUsers(IDictionary<string, object> node, string field)
        {
            var users = new List<IInvitableUserVo>();
            var list = Field(Field(node, field), "data") as IEnumerable<object>;
            if (list != null)
            {
                foreach (var item in list.OfType<IDictionary<string, object>>())
                {
                    users.Add(ReadUser(item));
                }
            }

            return users;
        }

        private static object Field(object node, string field)
        {
            var dictionary = node as IDictionary<string, object>;
            object value;
            return dictionary != null && dictionary.TryGetValue(field, out value) ? value : null;
        }
    }
}
