/*
 * Sends authentication and account-linking requests over REST through RestClient rather than the
 * Motor connection. Auth posts the user's authentication data, platform, client version and guest
 * id. Connect and Override post a guest-plus-social pairing, with Override setting its flag, and
 * choose the endpoint by the runtime type of the social data through _connectMapping. GetEndpoints
 * fetches an Endpoints object from the given url.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Core.Domain;
using Minonix.Client.Network.Proxy.Extensions;
using Minonix.Network;
using Motor.Protocol.Authentication;

namespace Minonix.Client.Network.Proxy
{
    public sealed class AuthenticationProxy : IAuthenticationProxy
    {
        /// <summary>
        /// Keys are exact runtime types, so a subclass of one of the three data classes finds no
        /// entry.
        /// </summary>
        private readonly Dictionary<Type, Action<string, ConnectRequest, Action<ConnectResponse>, Action<string>>> _connectMapping;

        public AuthenticationProxy()
        {
            _connectMapping = new Dictionary<Type, Action<string, ConnectRequest, Action<ConnectResponse>,Action<string>>>
            {
                { typeof(GooglePlayAuthenticationData), ConnectGooglePlay },
                { typeof(GameCenterAuthenticationData), ConnectGameCenter },
                { typeof(FacebookAuthenticationData), ConnectFacebook }
            };
        }

        public void Auth(string url, IUserData userData, Action<AuthenticationResponse> succeed, Action<string> failed)
        {
            var request = new AuthenticationRequest()
            {
                Data = userData.AuthenticationData,
                Platform = userData.DeviceData.Platform.ToPlatform(),
                Version = userData.DeviceData.ClientVersion,
                GuestId = userData.GuestAuthenticationData.AccountId.ToString()
            };

            // "authenticate" is appended with no separator, so url must already end where that
            // segment can follow, while the connect paths add their own leading slash. The connect
            // calls pass 3 and 30000f to RestClient where this call passes 1 and 10000f.
            RestClient.PostRequestAsync(url + "authenticate", request, succeed, failed, 1, 10000f);
        }

        public void Connect(string url, GuestAuthenticationData guestData, AuthenticationData authenticationData, Action<ConnectResponse> succeed, Action<string> failed)
        {
            var request = new ConnectRequest
            {
                GuestData = guestData,
                SocialData = authenticationData
            };

            // An unmapped type throws KeyNotFoundException, and a null authenticationData throws
            // NullReferenceException, before any request is sent.
            _connectMapping[authenticationData.GetType()].Invoke(url, request, succeed, failed);
        }

        public void Override(string url, GuestAuthenticationData guestData, AuthenticationData authenticationData, Action<ConnectResponse> succeed, Action<string> failed)
        {
            var request = new ConnectRequest
            {
                GuestData = guestData,
                SocialData = authenticationData,
                Override = true
            };

            // Differs from Connect only in Override = true, so the same type lookup and exceptions
            // apply.
            _connectMapping[authenticationData.GetType()].Invoke(url, request, succeed, failed);
        }
        
        public void GetEndpoints(string url, Action<Endpoints> succeed, Action<string> failed)
        {
            RestClient.GetRequestAsync(url, succeed, failed, 1, 10000f);
        }

        private void ConnectGooglePlay(string url, ConnectRequest request, Action<ConnectResponse> succeed, Action<string> failed)
        {
            RestClient.PostRequestAsync(url + "/connectGooglePlay", request, succeed, failed, 3, 30000f);
        }

        private void ConnectGameCenter(string url, ConnectRequest request, Action<ConnectResponse> succeed, Action<string> failed)
        {
            RestClient.PostRequestAsync(url + "/connectGameCenter", request, succeed, failed, 3, 30000f);
        }

        private void ConnectFacebook(string url, ConnectRequest request, Action<ConnectResponse> succeed, Action<string> failed)
        {
            RestClient.PostRequestAsync(url + "/connectFacebook", request, succeed, failed, 3, 30000f);
        }
    }
}
