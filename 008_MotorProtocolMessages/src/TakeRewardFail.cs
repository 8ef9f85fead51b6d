/*
 * Failure reply for TakeReward, where NotFound (value 0) is the only reason.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class TakeRewardFail : Message
	{
        public override int Id { get { return 1347119703; } }


        public override string Name { get { return "TakeRewardFail"; } }


		public enum FailedReason
		{
			NotFound,
		}


		[ProtoMember(1)]
		public FailedReason Reason { get; set; }


		#region Default instance


        /// <summary>
        /// Matches NotFound in content, since Reason defaults to 0.
        /// </summary>
        public static readonly TakeRewardFail Default = new TakeRewardFail();


        public static readonly TakeRewardFail NotFound = new TakeRewardFail { Reason = FailedReason.NotFound };


		#endregion
	}
}
