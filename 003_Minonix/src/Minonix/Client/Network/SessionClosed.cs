/*
 * Describes why a session ended, using one of five reasons plus optional extra text.
 */
using System;

namespace Minonix.Client.Network
{
    public sealed class SessionClosed
    {
        public enum ReasonClosed
        {
            Bye,
            Error,
            SessionTimeout,
            ModelUpdated,
            Maintenance,
        }

        public readonly ReasonClosed Reason;
        /// <summary>
        /// Stays null when the one-argument constructor is used.
        /// </summary>
        public readonly String AdditionalInfo;

        public SessionClosed(ReasonClosed reason)
        {
            Reason = reason;
        }

        public SessionClosed(ReasonClosed reason, String additionalInfo)
        {
            Reason = reason;
            AdditionalInfo = additionalInfo;
        }
    }
}
