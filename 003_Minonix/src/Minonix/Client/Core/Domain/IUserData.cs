using UnityEngine;
using Motor.Shared;
using Motor.Protocol.Authentication;

namespace Minonix.Client.Core.Domain
{
    /// <summary>
    /// Holds the signed-in user's authentication data, character and social ids, session values and
    /// device data. Guest authentication data is kept apart from it: it is initialized for an
    /// environment and saved with an optional guest-login flag.
    /// </summary>
    public interface IUserData
    {
        AuthenticationData AuthenticationData { get; set; }
        GuestAuthenticationData GuestAuthenticationData { get; }
        /// <summary>
        /// Get-only, unlike most identity values here; only the implementation decides how it
        /// changes.
        /// </summary>
        bool LoginAsGuest { get; }
        
        ObjectId CharacterId { get; set; }
        string LinkedSocialId { get; set; }

        bool SocialLinked { get; }

        int SocialGameFriendsCount { get; set; }
        ObjectId Ticket { get; set; }
        
        ObjectId OneSignalPlayerId { get; set; }
        string SessionId { get; set; }

        IDeviceData DeviceData { get; }

        void InitializeGuestData(string environment);
        void SaveGuestData(GuestAuthenticationData data);
        /// <summary>
        /// This overload also takes the guest-login choice, which the shorter overload leaves out.
        /// </summary>
        void SaveGuestData(GuestAuthenticationData data, bool loginAsGuest);
    }
}
