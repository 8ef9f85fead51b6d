/*
 * Failure reply for UsePromoCode with five reasons numbered 0 to 4 in declaration order, each with
 * a shared preset instance to send.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class UsePromoCodeFail : Message
	{
        public override int Id { get { return 6851377; } }


        public override string Name { get { return "UsePromoCodeFail"; } }


		/// <summary>
		/// Example: Expired is 2 and UsagesExceed is 4 on the wire, so add reasons only at the end
		/// to let peers keep decoding existing values.
		/// </summary>
		public enum FailedReason
		{
			NotFound,
			NotRelevant,
			Expired,
			AlreadyUsed,
			UsagesExceed
		}


		[ProtoMember(1)]
		public FailedReason Reason { get; set; }


		#region Default instance


        /// <summary>
        /// Reason is 0, the same as NotFound.
        /// </summary>
        public static readonly UsePromoCodeFail Default = new UsePromoCodeFail();


        public static readonly UsePromoCodeFail NotFound = new UsePromoCodeFail { Reason = FailedReason.NotFound };


        public static readonly UsePromoCodeFail NotRelevant = new UsePromoCodeFail { Reason = FailedReason.NotRelevant };


        public static readonly UsePromoCodeFail Expired = new UsePromoCodeFail { Reason = FailedReason.Expired };


        public static readonly UsePromoCodeFail AlreadyUsed = new UsePromoCodeFail { Reason = FailedReason.AlreadyUsed };


        public static readonly UsePromoCodeFail UsagesExceed = new UsePromoCodeFail { Reason = FailedReason.UsagesExceed };


        #endregion
    }
}
