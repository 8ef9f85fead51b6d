/*
 * Message that carries one ActiveBossInfo in protobuf field 1. It has a shared Default instance
 * and a constant Id and Name.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class BossSpawnedResponse : Message
	{
		[ProtoMember(1)]
		public ActiveBossInfo Info { get; set; }
		
		public static readonly BossSpawnedResponse Default = new BossSpawnedResponse ();
		public override int Id { get { return 776169651; } } 
		public override string Name { get { return "BossSpawnedResponse"; } }
	}	
}
