/*
 * Keeps the signed-in user's identifiers and authentication data, and persists guest login data in
 * PlayerPrefs. InitializeGuestData loads the guest data from its saved JSON, or builds it from an
 * environment-specific guest id. The SaveGuestData overloads write it back, one of them together
 * with the login-as-guest flag. AuthenticationData returns explicitly set authentication data, and
 * otherwise the guest data.
 */
namespace Minonix.Client.Core.Domain
{
    using Facebook.Unity;
    using Motor.Protocol.Authentication;
    using Motor.Shared;
    using Newtonsoft.Json;
    using System;
    using UnityEngine;

    /// <summary>
    /// Game User data.
    /// </summary>
    public sealed class UserData : IUserData
    {
        private const string GuestDataKey = "GuestAuthenticationData";
        private const string LoginAsGuestKey = "LoginAsGuest";
        /// <summary>
        /// Prefixed with the environment name when read, unlike the other two keys, so each
        /// environment keeps its own guest id.
        /// </summary>
        private const string GuetIdKey = "_GuestId";
        private AuthenticationData _authenticationData;
        private GuestAuthenticationData _guestAuthenticationData;

        public UserData()
        {
            this.DeviceData = new DeviceData();
            // The flag is stored as an int, and only 1 counts as true.
            LoginAsGuest = PlayerPrefs.GetInt(LoginAsGuestKey, 0) == 1;
        }

        public AuthenticationData AuthenticationData
        {
            get
            {
                // Falls back to the guest data only while no explicit data is set; assigning null
                // restores the fallback.
                return _authenticationData ?? _guestAuthenticationData;
            }

            set
            {
                _authenticationData = value;
            }
        }

        public GuestAuthenticationData GuestAuthenticationData => _guestAuthenticationData;

        public bool LoginAsGuest { get; private set; }

        public ObjectId CharacterId { get; set; }

        public string LinkedSocialId { get; set; }

        /// <summary>
        /// Requires a current Facebook SDK access token with a non-empty token string that has not
        /// expired, plus a linked social id.
        /// </summary>
        public bool SocialLinked
        {
            get
            {
                return AccessToken.CurrentAccessToken != null && !string.IsNullOrEmpty(AccessToken.CurrentAccessToken.TokenString)
                    && AccessToken.CurrentAccessToken.ExpirationTime > DateTime.UtcNow
                    && !string.IsNullOrEmpty(LinkedSocialId);
            }
        }

        public int SocialGameFriendsCount { get; set; }

        public ObjectId Ticket { get; set; }

        public ObjectId OneSignalPlayerId { get; set; }

        public string SessionId { get; set; }

        public string DeviceId { get; set; }

        public IDeviceData DeviceData { get; private set; }
        
        public void InitializeGuestData(string environment)
        {
            string jsonData = PlayerPrefs.GetString(GuestDataKey);
            if (string.IsNullOrEmpty(jsonData))
            {
                // With no saved JSON, an empty stored guest id gives ObjectId.Empty as the account
                // id; the private key is always ObjectId.Empty in this branch.
                string guestId = PlayerPrefs.GetString(environment + GuetIdKey);
                _guestAuthenticationData = new GuestAuthenticationData
                {
                    AccountId = string.IsNullOrEmpty(guestId) ? ObjectId.Empty : ObjectId.Parse(guestId),
                    PrivateKey = ObjectId.Empty
                };
            }
            else
            {
                // TypeNameHandling.All with simple assembly names must match SaveGuestData's
                // settings so the embedded type names round-trip.
                var serializerSettings = new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.All,
                    TypeNameAssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple
                };
                _guestAuthenticationData = JsonConvert.DeserializeObject<GuestAuthenticationData>(jsonData, serializerSettings);
            }

            LoginAsGuest = PlayerPrefs.GetInt(LoginAsGuestKey, 0) == 1;
        }

        public void SaveGuestData(GuestAuthenticationData data)
        {
            _guestAuthenticationData = data;
            var serializerSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                TypeNameAssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple
            };

            string json = JsonConvert.SerializeObject(_guestAuthenticationData, Formatting.None, serializerSettings);
            PlayerPrefs.SetString(GuestDataKey, json);
        }

        /// <summary>
        /// Saves the data, then updates the flag both in memory and in PlayerPrefs, so a later
        /// InitializeGuestData reads the same flag.
        /// </summary>
        public void SaveGuestData(GuestAuthenticationData data, bool loginAsGuest)
        {
            SaveGuestData(data);
            LoginAsGuest = loginAsGuest;
            PlayerPrefs.SetInt(LoginAsGuestKey, loginAsGuest ? 1 : 0);
        }
    }
}
