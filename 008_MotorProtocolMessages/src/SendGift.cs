/*
 * Message that carries a list of recipient ObjectIds in protobuf field 1. It has a shared Default
 * instance and a constant Id and Name.
 */
using System.Collections.Generic;
using ProtoBuf;
using Motor.Shared;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class SendGift : Message
	{
		[ProtoMember(1)]
		public List<ObjectId> Recipients { get; set; }
		
		public static readonly SendGift Default = new SendGift ();
		public override int Id { get { return 2044381136; } } 
		public override string Name { get { return "SendGift"; } }
	}	
}
