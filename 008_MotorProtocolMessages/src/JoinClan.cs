/*
 * Message that carries one ClanId of type ObjectId in protobuf field 1, with a shared Default
 * instance.
 */
using ProtoBuf;
using Motor.Shared;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class JoinClan : Message
	{
		[ProtoMember(1)]
		public ObjectId ClanId { get; set; }
		
		public static readonly JoinClan Default = new JoinClan ();
		public override int Id { get { return 1630498647; } } 
		public override string Name { get { return "JoinClan"; } }
	}	
}
