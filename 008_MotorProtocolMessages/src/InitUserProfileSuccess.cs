/*
 * Successful reply to InitUserProfile that bundles the user's profile, the active boss, the daily
 * reward and its chest, and the obelisk list under tags 1 to 5.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class InitUserProfileSuccess : Message
	{
        public override int Id { get { return 855751397; } }


        public override string Name { get { return "InitUserProfileSuccess"; } }


		[ProtoMember(1)]
		public UserProfile Profile { get; set; }


		[ProtoMember(2)]
		public ActiveBossInfo ActiveBoss { get; set; }


		[ProtoMember(3)]
		public UserDailyReward DailyReward { get; set; }


		[ProtoMember(4)]
		public UserChest DailyRewardChest { get; set; }


		/// <summary>
		/// Stays null until a sender assigns a list.
		/// </summary>
		[ProtoMember(5)]
		public List<Obelisk> Obelisks { get; set; }


		#region Default instance


        public static readonly InitUserProfileSuccess Default = new InitUserProfileSuccess();


        #endregion
    }
}
