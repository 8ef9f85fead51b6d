/*
 * Message that carries a list of gift ObjectIds in protobuf field 1. It has a shared Default
 * instance and a constant Id and Name.
 */
using System.Collections.Generic;
using ProtoBuf;
using Motor.Shared;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class AcceptGift : Message
	{
		[ProtoMember(1)]
		public List<ObjectId> GiftIds { get; set; }
		
		public static readonly AcceptGift Default = new AcceptGift ();
		public override int Id { get { return 1703870911; } } 
		public override string Name { get { return "AcceptGift"; } }
	}	
}
