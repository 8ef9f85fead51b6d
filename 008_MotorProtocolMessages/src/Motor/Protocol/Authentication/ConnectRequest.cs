/*
 * Connect request that pairs guest credentials with social credentials of any AuthenticationData
 * subtype, plus an Override flag.
 */
namespace Motor.Protocol.Authentication
{
    public class ConnectRequest
    {
        public GuestAuthenticationData GuestData { get; set; }
        public AuthenticationData SocialData { get; set; }
        public bool Override { get; set; }
    }
}
