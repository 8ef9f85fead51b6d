/*
 * Holds a user id and a Code string. ToString returns "GooglePlay/" followed by UserId.
 */
namespace Motor.Protocol.Authentication
{
    public class GooglePlayAuthenticationData : AuthenticationData
    {
        public string UserId { get; set; }
        
        public string Code { get; set; }

        public override string ToString() { return "GooglePlay/" + UserId; }
    }
}
