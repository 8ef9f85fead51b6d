/*
 * Successful reply to BuyItem returning the granted UserReward under tag 1; Reward stays null
 * unless a sender sets it.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class BuyItemSuccess : Message
	{
        public override int Id { get { return 1531637750; } }


        public override string Name { get { return "BuyItemSuccess"; } }


		[ProtoMember(1)]
		public UserReward Reward { get; set; }


		#region Default instance


        public static readonly BuyItemSuccess Default = new BuyItemSuccess();


        #endregion
    }
}
