/*
 * Failure reply for RestorePvpSession, where NoPendingSession (value 0) is the only reason and has
 * a shared preset instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class RestorePvpSessionFail : Message
	{
        public override int Id { get { return 170374470; } }


        public override string Name { get { return "RestorePvpSessionFail"; } }


		public enum FailedReason
		{
			NoPendingSession
		}


		[ProtoMember(1)]
		public FailedReason Reason { get; set; }


		#region Default instance


        /// <summary>
        /// Same Reason as NoPendingSession, because an unset enum property is 0.
        /// </summary>
        public static readonly RestorePvpSessionFail Default = new RestorePvpSessionFail();


        public static readonly RestorePvpSessionFail NoPendingSession = new RestorePvpSessionFail { Reason = FailedReason.NoPendingSession };


        #endregion
    }
}
