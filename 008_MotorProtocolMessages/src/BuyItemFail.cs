/*
 * Failure reply for BuyItem carrying one of four FailedReason values, each with a prebuilt static
 * instance that can be sent instead of allocating a new one.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class BuyItemFail : Message
	{
        public override int Id { get { return 189279580; } }


        public override string Name { get { return "BuyItemFail"; } }


		/// <summary>
		/// Wire values are 0 through 3 in declaration order, so InvalidPrice is 2, and reordering
		/// would change what peers decode.
		/// </summary>
		public enum FailedReason
		{
			PackageNotFound,
			NotRelevant,
			InvalidPrice,
			NotEnoughMoney
		}


		[ProtoMember(1)]
		public FailedReason Reason { get; set; }


		#region Default instance


        public static readonly BuyItemFail Default = new BuyItemFail();


        public static readonly BuyItemFail PackageNotFound = new BuyItemFail { Reason = FailedReason.PackageNotFound };


        public static readonly BuyItemFail NotRelevant = new BuyItemFail { Reason = FailedReason.NotRelevant };


        public static readonly BuyItemFail InvalidPrice = new BuyItemFail { Reason = FailedReason.InvalidPrice };


        public static readonly BuyItemFail NotEnoughMoney = new BuyItemFail { Reason = FailedReason.NotEnoughMoney };


		#endregion
	}
}
