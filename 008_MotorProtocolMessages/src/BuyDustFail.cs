/*
 * Failure reply for BuyDust, where NotEnoughGems is the only reason.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class BuyDustFail : Message
	{
        public override int Id { get { return 482455537; } }


        public override string Name { get { return "BuyDustFail"; } }


		public enum FailedReason
		{
			NotEnoughGems,
		}


		[ProtoMember(1)]
		public FailedReason Reason { get; set; }


		#region Default instance


        /// <summary>
        /// NotEnoughGems has value 0, so Default and the NotEnoughGems instance hold the same
        /// Reason.
        /// </summary>
        public static readonly BuyDustFail Default = new BuyDustFail();


        public static readonly BuyDustFail NotEnoughGems = new BuyDustFail { Reason = FailedReason.NotEnoughGems };


		#endregion
	}
}
