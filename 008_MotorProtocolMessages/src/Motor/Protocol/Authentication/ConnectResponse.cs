namespace Motor.Protocol.Authentication
{
    using Shared;

    public class ConnectResponse
    {
        /// <summary>
        /// Unauthorized is the first member, so a default-valued status reads as Unauthorized.
        /// </summary>
        public enum ConnectStatus
        {
            Unauthorized,
            AlreadyConnected,
            UsedByAnother,
            CantOverride,
            Connected
        }

        public ConnectStatus Status { get; set; }
        public ObjectId AccountId { get; set; }
        public ObjectId PrivateKey { get; set; }
        public ObjectId CharacterId { get; set; }
        public bool RewardForConnection { get; set; }
    }
}
