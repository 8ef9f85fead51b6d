/*
 * Successful reply to RestorePvpReplay with both PvP profiles, an area string, an integer seed and
 * a list of earlier messages under tags 1 to 5.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class RestorePvpReplaySuccess : Message
	{
        public override int Id { get { return 1962103078; } }


        public override string Name { get { return "RestorePvpReplaySuccess"; } }


		[ProtoMember(1)]
		public PvpProfile You { get; set; }


		[ProtoMember(2)]
		public PvpProfile Opponent { get; set; }


		[ProtoMember(3)]
		public string Area { get; set; }


		/// <summary>
		/// Tags 1 to 4 match LoginSuccess.PvpSession in both number and type.
		/// </summary>
		[ProtoMember(4)]
		public int Seed { get; set; }


		[ProtoMember(5)]
		public List<Message> History { get; set; }


		#region Default instance


        public static readonly RestorePvpReplaySuccess Default = new RestorePvpReplaySuccess();


        #endregion
    }
}
