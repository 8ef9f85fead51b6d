/*
 * Login outcome. The enum lists the possible results, and the response carries that status plus
 * the account, session, character, key and ticket ObjectIds and any linked Facebook id. Ready-made
 * instances cover the three refusal statuses.
 */
namespace Motor.Protocol.Authentication
{
    using Shared;

    public enum AuthenticationResponseStatus
    {
        Ok,
        RecommendedUpdate,
        MaintenanceMode,
        ClientOutdated,
        AccessDenied,
    }

    public class AuthenticationResponse
    {
        /// <summary>
        /// These shared instances set only Status, so every other property keeps its default. The
        /// readonly modifier fixes only the reference, so setting a property on one of them would
        /// change every response that reuses it.
        /// </summary>
        public readonly static AuthenticationResponse MaintenanceMode = new AuthenticationResponse { Status = AuthenticationResponseStatus.MaintenanceMode };
        public readonly static AuthenticationResponse ClientOutdated = new AuthenticationResponse { Status = AuthenticationResponseStatus.ClientOutdated };
        public readonly static AuthenticationResponse AccessDenied = new AuthenticationResponse { Status = AuthenticationResponseStatus.AccessDenied };

        /// <summary>
        /// Defaults to Ok, the enum's first member with value 0, unless it is assigned.
        /// </summary>
        public AuthenticationResponseStatus Status { get; set; }
        public ObjectId AccountId { get; set; }
        public ObjectId SessionId { get; set; }
        public ObjectId CharacterId { get; set; }
        public ObjectId PrivateKey { get; set; }
        public ObjectId Ticket { get; set; }

        public string LinkedFacebookId { get; set; }
    }
}
