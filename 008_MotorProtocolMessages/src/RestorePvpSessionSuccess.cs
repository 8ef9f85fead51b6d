/*
 * Successful reply to RestorePvpSession holding one RestoreState, which protobuf-net decodes as
 * either a ReconnectState with a message history or a LossState with PvP info and level-up
 * rewards.
 */
using ProtoBuf;
using Motor.Protocol;
using System.Collections.Generic;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class RestorePvpSessionSuccess : Message
	{
        public override int Id { get { return 1562360869; } }


        public override string Name { get { return "RestorePvpSessionSuccess"; } }


		/// <summary>
		/// ProtoInclude tags 8077 and 19431 tell protobuf-net which subtype is on the wire, and
		/// changing either breaks decoding of existing data.
		/// </summary>
		[ProtoContract]
		[ProtoInclude(8077, typeof(ReconnectState))]
		[ProtoInclude(19431, typeof(LossState))]
		public abstract class RestoreState
		{
		}


		[ProtoContract]
		public class ReconnectState : RestoreState
		{
			[ProtoMember(1)]
			public List<Message> History { get; set; }
		}


		[ProtoContract]
		public class LossState : RestoreState
		{
			[ProtoMember(1)]
			public PvpInfo Pvp { get; set; }


			[ProtoMember(2)]
			public List<LevelupRewardInfo> LevelupRewards { get; set; }
		}


		[ProtoMember(1)]
		public RestoreState State { get; set; }


		#region Default instance


        public static readonly RestorePvpSessionSuccess Default = new RestorePvpSessionSuccess();


        #endregion
    }
}
