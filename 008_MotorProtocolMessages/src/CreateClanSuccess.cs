/*
 * Message that returns a ClanId of type ObjectId in protobuf field 1. It has a shared Default
 * instance and a constant Id and Name.
 */
using ProtoBuf;
using Motor.Shared;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class CreateClanSuccess : Message
	{
		[ProtoMember(1)]
		public ObjectId ClanId { get; set; }
		
		public static readonly CreateClanSuccess Default = new CreateClanSuccess ();
		public override int Id { get { return 656175949; } } 
		public override string Name { get { return "CreateClanSuccess"; } }
	}	
}
