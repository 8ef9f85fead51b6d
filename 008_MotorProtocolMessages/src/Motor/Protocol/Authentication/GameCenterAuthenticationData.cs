/*
 * GameCenter credentials: bundle id, user id, public key URL, salt, signature and a ulong
 * Timestamp. ToString shows only "GameCenter/" and UserId, not the signature material.
 */
namespace Motor.Protocol.Authentication
{
    public class GameCenterAuthenticationData : AuthenticationData
    {
        public string BundleId { get; set; }
        
        public string UserId { get; set; }

        public string PublicKeyUrl { get; set; }

        public string Salt { get; set; }

        public string Signature { get; set; }

        public ulong Timestamp { get; set; }

        public override string ToString() { return "GameCenter/" + UserId; }
    }
}
