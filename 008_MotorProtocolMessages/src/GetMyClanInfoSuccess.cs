/*
 * Message with nine protobuf fields: clan points, two DateTime values, a maximum boss order, and
 * five lists. The lists cover artifact votes and requests, active and killed bosses, and an Int32
 * list named BossUsedChampions.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class GetMyClanInfoSuccess : Message
	{
		/// <summary>
		/// Stored as a double, so the value can be fractional.
		/// </summary>
		[ProtoMember(1)]
		public double ClanPoints { get; set; }
		[ProtoMember(2)]
		public DateTime LastArtifactRequestTime { get; set; }
		[ProtoMember(3)]
		public DateTime LastBossAttackTime { get; set; }
		[ProtoMember(4)]
		public Int32 MaxKnownBossOrder { get; set; }
		[ProtoMember(5)]
		public List<ArtifactVoteInfo> ArtifactVotes { get; set; }
		[ProtoMember(6)]
		public List<ArtifactRequestInfo> ArtifactRequests { get; set; }
		[ProtoMember(7)]
		public List<ActiveClanBossInfo> ActiveBosses { get; set; }
		[ProtoMember(8)]
		public List<KilledClanBossInfo> KilledBosses { get; set; }
		/// <summary>
		/// A plain Int32 list; nothing here gives meaning to its numbers.
		/// </summary>
		[ProtoMember(9)]
		public List<Int32> BossUsedChampions { get; set; }
		
		public static readonly GetMyClanInfoSuccess Default = new GetMyClanInfoSuccess ();
		public override int Id { get { return 1532171171; } } 
		public override string Name { get { return "GetMyClanInfoSuccess"; } }
	}	
}
