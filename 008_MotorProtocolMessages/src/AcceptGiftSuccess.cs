/*
 * Message that returns a list of GiftReward entries in protobuf field 1. Default is one shared
 * instance built with the parameterless constructor.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class AcceptGiftSuccess : Message
	{
		[ProtoMember(1)]
		public List<GiftReward> Rewards { get; set; }
		
		public static readonly AcceptGiftSuccess Default = new AcceptGiftSuccess ();
		public override int Id { get { return 308534873; } } 
		public override string Name { get { return "AcceptGiftSuccess"; } }
	}	
}
