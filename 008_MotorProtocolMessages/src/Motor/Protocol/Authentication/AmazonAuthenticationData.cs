/*
 * Holds a user id and a token. ToString returns "Amazon/" plus UserId, or just "Amazon/" when
 * UserId is null.
 */
namespace Motor.Protocol.Authentication
{
    public class AmazonAuthenticationData : AuthenticationData
    {
        public string UserId { get; set; }

        public string Token { get; set; }

        public override string ToString() { return "Amazon/" + UserId; }
    }
}
