/*
 * Runs a guest connection to the server, one step after another. Start fills in device data and
 * guest credentials, then asks for the endpoints. Once the endpoints arrive, the client
 * authenticates. A successful authentication stores the ticket and the returned credentials and
 * starts listening for the session opening. Pressing the down arrow opens that session. Then
 * login, user-profile setup and the inbox request follow, each one from the previous step's
 * success callback. Each failure is logged.
 */
using Minonix.Client.Core.Domain;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Motor.Client.Network;
using Motor.Client.Network.Event;
using Motor.Protocol.Authentication;
using Motor.Protocol.Messages;
using Motor.Shared;
using UnityEngine;
using Com.Client.Common.Build;

namespace Minonix.Client.Test
{
    public class TestConnection : MonoBehaviour
    {
        private UserData _userData;
        private Endpoints _endpoints = null;
        
        public void Start()
        {
            _userData = new UserData();
            // Fixed device details are sent with authentication and login.
            _userData.DeviceData.Platform = PlatformType.Android;
            _userData.DeviceData.ClientVersion = "1.6.930";
            _userData.DeviceData.Locale = "EN";
            _userData.DeviceData.DeviceModel = SystemInfo.deviceModel;
            _userData.DeviceData.PlatformVersion = SystemInfo.operatingSystem;
            // Guest credentials for the first authentication. After a successful authentication,
            // SaveGuestData replaces them with the ones the server returns.
            _userData.AuthenticationData = new GuestAuthenticationData
            {
                AccountId = ObjectId.Parse("e8f72589-80c3-4ee0-b5dd-3e357cd6dcf1"),
                PrivateKey = ObjectId.Empty
            };
            
            _userData.InitializeGuestData("DevEnvironment");
            
            Debug.Log("Start");
            
            Connect();
        }

        private void Connect()
        {
            Debug.Log("Connect");
           // The response goes to SucceedGetEndPoints, or to FailedGetEndPoints with an error
           // string.
           NetworkManager.Instance.GetEndpoints("http://203.0.113.17:8080/authentication/endpoints/android/1.6.930", SucceedGetEndPoints, FailedGetEndPoints);
        }

        private void FailedGetEndPoints(string s)
        {
            Debug.Log("Get ENd points failed = " + s);
        }

        private void SucceedGetEndPoints(Endpoints endpoints)
        {
            Debug.Log("SucceedGetEndPoints");
            _endpoints = endpoints;
            // Uses the authentication address taken from the endpoints just received.
            NetworkManager.Instance.Authenticate(_endpoints.Authentication.AbsoluteUri, _userData, OnAuthenticateSucceed, OnAuthenticateFailed);
        }

        private void OnSessionOpened(SessionOpenedEvent sessionOpenedEvent)
        {
            // Unsubscribes first, so a later session opening does not log in again.
            NetworkManager.Instance.SessionOpened -= OnSessionOpened;
            NetworkManager.Instance.Login(_userData, OnLoginSucceed, OnLoginFailed);
        }

        private void OnLoginFailed(LoginFail obj)
        {
            Debug.LogError("OnLoginFailed");
        }

        private void OnLoginSucceed(LoginSuccess obj)
        {
            NetworkManager.Instance.UserInit(Succeed, Failed);
        }

        private void Failed(InitUserProfileFail obj)
        {
            Debug.LogError("InitUserProfileFail");
        }

        private void Succeed(InitUserProfileSuccess initUserProfileSuccess)
        {
            // Succeed and Failed are overloaded; the overload used is chosen by the parameter type
            // of each callback.
            NetworkManager.Instance.GetInbox(Succeed, Failed);
        }

        private void Failed(GetInboxFail getInboxFail)
        {
            Debug.LogError("GetInboxFail");
        }

        private void Succeed(GetInboxSuccess getInboxSuccess)
        {
            Debug.LogError("GetInboxSuccess");
        }

        private void OnAuthenticateFailed(string obj)
        {
            Debug.LogError("OnAuthenticateFailed = " + obj);
        }

        private void OnAuthenticateSucceed(AuthenticationResponse response)
        {
            // A reply with any status other than Ok goes to the failure path, with the status name
            // as its message.
            if (response.Status != AuthenticationResponseStatus.Ok)
            {
                OnAuthenticateFailed(response.Status.ToString());
                return;
            }

            _userData.Ticket = response.Ticket;
            _userData.CharacterId = response.CharacterId;
            _userData.LinkedSocialId = response.LinkedFacebookId;
            // Saves the account id and key returned by the server.
            _userData.SaveGuestData(new GuestAuthenticationData
            {
                AccountId = response.AccountId,
                PrivateKey = response.PrivateKey
            });
            _userData.SocialGameFriendsCount = 0;

            // OnSessionOpened starts the login step, so it is subscribed here, before the session
            // can be opened from Update.
            NetworkManager.Instance.SessionOpened += OnSessionOpened;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                // The session is unencrypted, with an 8192-byte receive buffer and a 10-second
                // receive timeout.
                var config = new MotorClientConfig
                {
                    Encrypted = false,
                    ReceiveBufferSize = 1024 * 8,
                    ReceiveTimeout = System.TimeSpan.FromSeconds(10)
                };
                // Uses the frontend endpoint stored by SucceedGetEndPoints, so the key press is
                // meant to come after that callback.
                NetworkManager.Instance.OpenSession(_endpoints.Frontend.Host, _endpoints.Frontend.Port, config);
            }
        }
    }
}
