/*
 * Holds a user id and a token. ToString returns "Facebook/" followed by UserId.
 */
namespace Motor.Protocol.Authentication
{
    public class FacebookAuthenticationData : AuthenticationData
    {
        public string UserId { get; set; }

        public string Token { get; set; }

        public override string ToString() { return "Facebook/" + UserId; }
    }
}
