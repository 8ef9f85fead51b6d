/*
 * Request message with a single integer Amount under protobuf tag 1, plus a constant Id and Name
 * and a shared Default.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class BuyDust : Message
	{
        public override int Id { get { return 958152350; } }


        public override string Name { get { return "BuyDust"; } }


		[ProtoMember(1)]
		public int Amount { get; set; }


		#region Default instance


        public static readonly BuyDust Default = new BuyDust();


        #endregion
    }
}
