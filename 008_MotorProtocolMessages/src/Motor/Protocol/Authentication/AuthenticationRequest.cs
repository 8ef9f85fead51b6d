/*
 * Login request that bundles credentials of any AuthenticationData subtype with the client
 * Platform, the Version string and a GuestId.
 */
namespace Motor.Protocol.Authentication
{
    using Shared.Enums;

    public class AuthenticationRequest
    {
        public AuthenticationData Data { get; set; }
        public Platform Platform { get; set; }
        public string Version { get; set; }
        public string GuestId { get; set; }
    }
}
