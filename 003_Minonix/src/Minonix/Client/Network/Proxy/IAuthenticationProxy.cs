/*
 * Covers the authentication requests: fetching endpoints, authenticating user data, and connecting
 * or overriding with guest and account data. Every call takes its URL as an argument, reports
 * success as a protocol response and reports failure as a string.
 */
using System;
using Minonix.Client.Core.Domain;
using Motor.Protocol.Authentication;

namespace Minonix.Client.Network.Proxy
{
    public interface IAuthenticationProxy
    {
        void GetEndpoints(string url, Action<Endpoints> succeed, Action<string> failed);
        void Auth(string url, IUserData userData, Action<AuthenticationResponse> succeed, Action<string> failed);
        /// <summary>
        /// Connect and Override take the same arguments and return the same ConnectResponse; they
        /// differ only in the request they stand for.
        /// </summary>
        void Connect(string url, GuestAuthenticationData guestData, AuthenticationData authenticationData, Action<ConnectResponse> succeed, Action<string> failed);
        void Override(string url, GuestAuthenticationData guestData, AuthenticationData authenticationData, Action<ConnectResponse> succeed, Action<string> failed);
    }
}
