/*
 * Request listing reward ObjectIds under repeated tag 1; a null or empty list sends no ids.
 */
using System.Collections.Generic;
using Motor.Shared;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class TakeReward : Message
	{
        public override int Id { get { return 2049082929; } }


        public override string Name { get { return "TakeReward"; } }


		[ProtoMember(1)]
		public List<ObjectId> RewardIds { get; set; }


		#region Default instance


        public static readonly TakeReward Default = new TakeReward();


		#endregion
	}
}
