/*
 * Message that carries a ClanLogoInfo in protobuf field 1. Its Id and Name are constants that
 * identify this type.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class ChangeClanLogo : Message
	{
		[ProtoMember(1)]
		public ClanLogoInfo Logo { get; set; }
		
		public static readonly ChangeClanLogo Default = new ChangeClanLogo ();
		public override int Id { get { return 1563568977; } } 
		public override string Name { get { return "ChangeClanLogo"; } }
	}	
}
