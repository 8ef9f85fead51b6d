/*
 * Successful reply to TakeReward returning the granted UserReward under tag 1; it stays null until
 * a sender sets it.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class TakeRewardSuccess : Message
	{
        public override int Id { get { return 571354488; } }


        public override string Name { get { return "TakeRewardSuccess"; } }


		[ProtoMember(1)]
		public UserReward Reward { get; set; }


		#region Default instance


        public static readonly TakeRewardSuccess Default = new TakeRewardSuccess();


        #endregion
    }
}
