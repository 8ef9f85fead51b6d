/*
 * Result of linking social credentials to an account: a ConnectStatus together with the account,
 * key and character ObjectIds and a reward flag. An unset Status reads as Unauthorized, value 0.
 */
namespace Motor.Protocol.Authentication
{
    using Shared;

    public class ConnectResponse
    {
        /// <summary>
        /// An alias compares equal to the member it copies, so a switch can't tell them apart, and
        /// Enum.ToString may print either name. CantOverride has no alias.
        /// </summary>
        public enum ConnectStatus
        {
            Unauthorized,
            AlreadyConnected,
            UsedByAnother,
            CantOverride,
            Connected,
            // Other names the client uses for the same statuses; they share the values above.
            Failed = Unauthorized,
            LINKED_TO_CURRENT = Connected,
            LINKED_TO_CURRENT_REWARDED = AlreadyConnected,
            LINKED_TO_OTHER = UsedByAnother,
            STATUS_OK = Connected,
            STATUS_OK_SAVED = AlreadyConnected,
            STATUS_ALERT = UsedByAnother
        }

        public ConnectStatus Status { get; set; }
        public ObjectId AccountId { get; set; }
        public ObjectId PrivateKey { get; set; }
        public ObjectId CharacterId { get; set; }
        public bool RewardForConnection { get; set; }
    }
}
