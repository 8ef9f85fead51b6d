/*
 * Failure reply for ReadMessage, whose only reason is NotFound with value 0.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class ReadMessageFail : Message
	{
        public override int Id { get { return 1385520895; } }


        public override string Name { get { return "ReadMessageFail"; } }


		public enum FailedReason
		{
			NotFound,
		}


		[ProtoMember(1)]
		public FailedReason Reason { get; set; }


		#region Default instance


        /// <summary>
        /// Default and NotFound carry the same Reason, since the enum's sole member is 0.
        /// </summary>
        public static readonly ReadMessageFail Default = new ReadMessageFail();


        public static readonly ReadMessageFail NotFound = new ReadMessageFail { Reason = FailedReason.NotFound };


		#endregion
	}
}
