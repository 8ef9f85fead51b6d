/*
 * Guest credentials held as AccountId and PrivateKey ObjectIds. ToString includes only the
 * AccountId, after "Guest/", and never the PrivateKey.
 */
namespace Motor.Protocol.Authentication
{
    using Shared;

    public class GuestAuthenticationData : AuthenticationData
    {
        public ObjectId AccountId { get; set; }

        public ObjectId PrivateKey { get; set; }

        public override string ToString()
        {
            return "Guest/" + AccountId;
        }
    }
}
