/*
 * Message that bundles seven lists in protobuf fields 1 to 7: recipient ObjectIds, two
 * EnergyRequest lists, received gifts, rewards, in-game messages and received clan requests.
 */
using System.Collections.Generic;
using ProtoBuf;
using Motor.Shared;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class GetInboxSuccess : Message
	{
		[ProtoMember(1)]
		public List<ObjectId> TodaysGiftRecipients { get; set; }
		/// <summary>
		/// Fields 2 and 3 have the same EnergyRequest type. Only the field number tells requesters
		/// from responders on the wire.
		/// </summary>
		[ProtoMember(2)]
		public List<EnergyRequest> EnergyRequesters { get; set; }
		[ProtoMember(3)]
		public List<EnergyRequest> EnergyResponders { get; set; }
		[ProtoMember(4)]
		public List<GiftItem> ReceivedGifts { get; set; }
		[ProtoMember(5)]
		public List<RewardInfo> Rewards { get; set; }
		[ProtoMember(6)]
		public List<IngameMessageInfo> Messages { get; set; }
		[ProtoMember(7)]
		public List<ClanRequestReceived> ClanRequests { get; set; }
		
		public static readonly GetInboxSuccess Default = new GetInboxSuccess ();
		public override int Id { get { return 1751913427; } } 
		public override string Name { get { return "GetInboxSuccess"; } }
	}	
}
