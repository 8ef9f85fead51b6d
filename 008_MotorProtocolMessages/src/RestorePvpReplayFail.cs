/*
 * Failure reply for RestorePvpReplay: ReplayDisabled is 0 and ReplayNotFound is 1 on the wire, and
 * each has a shared preset instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class RestorePvpReplayFail : Message
	{
        public override int Id { get { return 665439380; } }


        public override string Name { get { return "RestorePvpReplayFail"; } }


		/// <summary>
		/// New reasons must be appended to keep existing values.
		/// </summary>
		public enum FailedReason
		{
			ReplayDisabled,
			ReplayNotFound
		}


		[ProtoMember(1)]
		public FailedReason Reason { get; set; }


		#region Default instance


        /// <summary>
        /// Its Reason is 0, the same as ReplayDisabled.
        /// </summary>
        public static readonly RestorePvpReplayFail Default = new RestorePvpReplayFail();


        public static readonly RestorePvpReplayFail ReplayDisabled = new RestorePvpReplayFail { Reason = FailedReason.ReplayDisabled };


        public static readonly RestorePvpReplayFail ReplayNotFound = new RestorePvpReplayFail { Reason = FailedReason.ReplayNotFound };


        #endregion
    }
}
